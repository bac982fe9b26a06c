/*
 * Gives SharedContent the generic selection and table routes by closing SelectionTableResource
 * over that model, adding no members of its own.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for SharedContent, served by the generic selection resource.
    /// </summary>
    internal class SharedContent_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.SharedContent>, ISharedContent_SelectionTableResource
    {
        /// <summary>
        /// Hands the SharedContent repository, Selection repository, SharedContent table
        /// repository, expression builder and sorter to the base in the order its constructor
        /// declares.
        /// </summary>
        public SharedContent_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.SharedContent> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.SharedContent> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
