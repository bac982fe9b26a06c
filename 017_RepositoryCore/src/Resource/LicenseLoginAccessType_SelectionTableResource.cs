/*
 * Gives LicenseLoginAccessType its selection and table operations wholly through the inherited
 * SelectionTableResource. The class adds nothing beyond fixing the entity type and passing five
 * collaborators to the base constructor.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for LicenseLoginAccessType, served by the generic selection resource.
    /// </summary>
    internal class LicenseLoginAccessType_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.LicenseLoginAccessType>, ILicenseLoginAccessType_SelectionTableResource
    {
        /// <summary>
        /// Arguments reach the base positionally in its declared order. Swapping the two repository
        /// parameters will not compile, because one is typed to LicenseLoginAccessType and the
        /// other to the shared Selection model.
        /// </summary>
        public LicenseLoginAccessType_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.LicenseLoginAccessType> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.LicenseLoginAccessType> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
