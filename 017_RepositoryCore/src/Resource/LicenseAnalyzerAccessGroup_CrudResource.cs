/*
 * Binds the generic CrudResource to LicenseAnalyzerAccessGroup, adding no members, so all create,
 * read, update and delete handling is inherited.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for LicenseAnalyzerAccessGroup, served by the generic CRUD resource.
    /// </summary>
    internal class LicenseAnalyzerAccessGroup_CrudResource : CrudResource<global::Repository.Domain.Model.LicenseAnalyzerAccessGroup>, ILicenseAnalyzerAccessGroup_CrudResource
    {
        /// <summary>
        /// Forwards the typed repository, expression builder and sorter to the base in order.
        /// </summary>
        public LicenseAnalyzerAccessGroup_CrudResource(IModelRepository<global::Repository.Domain.Model.LicenseAnalyzerAccessGroup> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
