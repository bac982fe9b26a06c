/*
 * Binds the generic selection-and-table resource to ProxyServiceCertificate without members of its
 * own. The global:: prefix is needed because, inside Repository.Core.Resource, a bare
 * Repository.Domain would first be looked up under the Repository.Core.Repository namespace and
 * fail to resolve.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for ProxyServiceCertificate, served by the generic selection resource.
    /// </summary>
    internal class ProxyServiceCertificate_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.ProxyServiceCertificate>, IProxyServiceCertificate_SelectionTableResource
    {
        /// <summary>
        /// Only the entity and table repositories are closed over ProxyServiceCertificate; the
        /// selection repository is typed over Selection, the same type each of these selection
        /// resources takes. All five arguments go to the base as given.
        /// </summary>
        public ProxyServiceCertificate_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.ProxyServiceCertificate> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.ProxyServiceCertificate> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
