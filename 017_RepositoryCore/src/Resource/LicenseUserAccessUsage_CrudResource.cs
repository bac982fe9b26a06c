/*
 * Closes CrudResource over LicenseUserAccessUsage, so all CRUD behaviour for it comes from the
 * base class. Nothing is overridden here.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for LicenseUserAccessUsage, served by the generic CRUD resource.
    /// </summary>
    internal class LicenseUserAccessUsage_CrudResource : CrudResource<global::Repository.Domain.Model.LicenseUserAccessUsage>, ILicenseUserAccessUsage_CrudResource
    {
        /// <summary>
        /// Hands the repository, expression builder and sorter to the base unchanged. The
        /// repository's type argument must be LicenseUserAccessUsage.
        /// </summary>
        public LicenseUserAccessUsage_CrudResource(IModelRepository<global::Repository.Domain.Model.LicenseUserAccessUsage> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
