/*
 * Provides CRUD operations for LicenseProfessionalAccessGroup by closing the generic CrudResource
 * over that type. The class body holds only a pass-through constructor.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for LicenseProfessionalAccessGroup, served by the generic CRUD resource.
    /// </summary>
    internal class LicenseProfessionalAccessGroup_CrudResource : CrudResource<global::Repository.Domain.Model.LicenseProfessionalAccessGroup>, ILicenseProfessionalAccessGroup_CrudResource
    {
        /// <summary>
        /// The repository, expression builder and sorter pass unchanged to the base, which owns
        /// them from then on. The repository's generic argument must match the class's entity type.
        /// </summary>
        public LicenseProfessionalAccessGroup_CrudResource(IModelRepository<global::Repository.Domain.Model.LicenseProfessionalAccessGroup> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
