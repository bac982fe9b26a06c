/*
 * Gives LicenseUserAccessType CRUD handling through the inherited CrudResource. The class only
 * fixes the entity type.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for LicenseUserAccessType, served by the generic CRUD resource.
    /// </summary>
    internal class LicenseUserAccessType_CrudResource : CrudResource<global::Repository.Domain.Model.LicenseUserAccessType>, ILicenseUserAccessType_CrudResource
    {
        /// <summary>
        /// The three dependencies go straight to the base constructor. The repository must be typed
        /// to LicenseUserAccessType to match the base's type argument.
        /// </summary>
        public LicenseUserAccessType_CrudResource(IModelRepository<global::Repository.Domain.Model.LicenseUserAccessType> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
