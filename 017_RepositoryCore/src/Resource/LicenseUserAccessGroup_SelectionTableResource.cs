/*
 * Makes SelectionTableResource serve LicenseUserAccessGroup. The class holds no state or logic of
 * its own, so changes to how selection or table requests behave belong in the base class.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for LicenseUserAccessGroup, served by the generic selection resource.
    /// </summary>
    internal class LicenseUserAccessGroup_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.LicenseUserAccessGroup>, ILicenseUserAccessGroup_SelectionTableResource
    {
        /// <summary>
        /// Forwards its dependencies in the order the base declares them. Because the selection
        /// repository is IModelRepository&lt;Selection&gt;, it cannot be swapped with the entity
        /// repository without a compile error.
        /// </summary>
        public LicenseUserAccessGroup_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.LicenseUserAccessGroup> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.LicenseUserAccessGroup> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
