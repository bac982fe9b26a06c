/*
 * Binds the generic CrudResource to LicenseLoginAccessType under the
 * ILicenseLoginAccessType_CrudResource contract, adding only a constructor.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for LicenseLoginAccessType, served by the generic CRUD resource.
    /// </summary>
    internal class LicenseLoginAccessType_CrudResource : CrudResource<global::Repository.Domain.Model.LicenseLoginAccessType>, ILicenseLoginAccessType_CrudResource
    {
        /// <summary>
        /// global:: keeps Repository from resolving to the Repository.Core.Repository namespace;
        /// the arguments go to the base unchanged.
        /// </summary>
        public LicenseLoginAccessType_CrudResource(IModelRepository<global::Repository.Domain.Model.LicenseLoginAccessType> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
