/*
 * Binds SelectionTableResource to AppContentQuota without adding members, so its behaviour is that
 * of the generic base.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for AppContentQuota, served by the generic selection resource.
    /// </summary>
    internal class AppContentQuota_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.AppContentQuota>, IAppContentQuota_SelectionTableResource
    {
        /// <summary>
        /// The AppContentQuota repository, Selection repository, AppContentQuota table repository,
        /// expression builder and sorter go straight to the base constructor in the order received.
        /// </summary>
        public AppContentQuota_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.AppContentQuota> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.AppContentQuota> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
