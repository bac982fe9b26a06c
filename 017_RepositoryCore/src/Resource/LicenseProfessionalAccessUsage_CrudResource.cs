/*
 * Gives LicenseProfessionalAccessUsage its CRUD handling by deriving from CrudResource with that
 * entity type. No member is overridden, so behaviour is entirely the base class's.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for LicenseProfessionalAccessUsage, served by the generic CRUD resource.
    /// </summary>
    internal class LicenseProfessionalAccessUsage_CrudResource : CrudResource<global::Repository.Domain.Model.LicenseProfessionalAccessUsage>, ILicenseProfessionalAccessUsage_CrudResource
    {
        /// <summary>
        /// Stores nothing itself. The repository, expression builder and sorter go unchanged to the
        /// base, and the repository must be typed to LicenseProfessionalAccessUsage.
        /// </summary>
        public LicenseProfessionalAccessUsage_CrudResource(IModelRepository<global::Repository.Domain.Model.LicenseProfessionalAccessUsage> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
