/*
 * Provides CRUD handling for LicenseUserAccessGroup by inheriting CrudResource closed over that
 * type. The body holds only the constructor.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for LicenseUserAccessGroup, served by the generic CRUD resource.
    /// </summary>
    internal class LicenseUserAccessGroup_CrudResource : CrudResource<global::Repository.Domain.Model.LicenseUserAccessGroup>, ILicenseUserAccessGroup_CrudResource
    {
        /// <summary>
        /// Passes the repository, expression builder and sorter to the base unchanged. global::
        /// keeps the entity type from resolving under Repository.Core.Repository.
        /// </summary>
        public LicenseUserAccessGroup_CrudResource(IModelRepository<global::Repository.Domain.Model.LicenseUserAccessGroup> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
