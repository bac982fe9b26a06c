/*
 * Closes CrudResource over LicenseProfessionalAccessType, so create, read, update and delete
 * handling for it is all inherited. Nothing is added or overridden.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for LicenseProfessionalAccessType, served by the generic CRUD resource.
    /// </summary>
    internal class LicenseProfessionalAccessType_CrudResource : CrudResource<global::Repository.Domain.Model.LicenseProfessionalAccessType>, ILicenseProfessionalAccessType_CrudResource
    {
        /// <summary>
        /// Hands its three dependencies straight to the base in declaration order. The repository's
        /// generic argument has to match the class's entity type for the call to compile.
        /// </summary>
        public LicenseProfessionalAccessType_CrudResource(IModelRepository<global::Repository.Domain.Model.LicenseProfessionalAccessType> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
