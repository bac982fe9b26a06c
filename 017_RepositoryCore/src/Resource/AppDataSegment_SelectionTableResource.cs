/*
 * Fixes the generic selection-and-table resource to AppDataSegment and offers it under
 * IAppDataSegment_SelectionTableResource. With no members of its own, any change in behaviour has
 * to be made in the base class.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for AppDataSegment, served by the generic selection resource.
    /// </summary>
    internal class AppDataSegment_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.AppDataSegment>, IAppDataSegment_SelectionTableResource
    {
        /// <summary>
        /// Passes the AppDataSegment repository, the Selection repository, the table repository,
        /// the expression builder and the sorter straight through to the base constructor.
        /// </summary>
        public AppDataSegment_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.AppDataSegment> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.AppDataSegment> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
