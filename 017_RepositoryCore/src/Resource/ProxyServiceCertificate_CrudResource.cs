/*
 * Closes the generic CRUD resource over the ProxyServiceCertificate model and adds no members, so
 * all route behaviour comes from the base class.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for ProxyServiceCertificate, served by the generic CRUD resource.
    /// </summary>
    internal class ProxyServiceCertificate_CrudResource : CrudResource<global::Repository.Domain.Model.ProxyServiceCertificate>, IProxyServiceCertificate_CrudResource
    {
        /// <summary>
        /// Hands the typed repository, expression builder and sorter to the base constructor
        /// unchanged and in the base's parameter order.
        /// </summary>
        public ProxyServiceCertificate_CrudResource(IModelRepository<global::Repository.Domain.Model.ProxyServiceCertificate> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
