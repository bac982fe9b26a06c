/*
 * Gives LicenseLoginAccessUsage CRUD handling by inheriting CrudResource. Nothing is overridden,
 * so every behaviour comes from the base class.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for LicenseLoginAccessUsage, served by the generic CRUD resource.
    /// </summary>
    internal class LicenseLoginAccessUsage_CrudResource : CrudResource<global::Repository.Domain.Model.LicenseLoginAccessUsage>, ILicenseLoginAccessUsage_CrudResource
    {
        /// <summary>
        /// The entity type is spelled with global:: because a bare Repository could otherwise bind
        /// to the nearer Repository.Core.Repository namespace.
        /// </summary>
        public LicenseLoginAccessUsage_CrudResource(IModelRepository<global::Repository.Domain.Model.LicenseLoginAccessUsage> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
