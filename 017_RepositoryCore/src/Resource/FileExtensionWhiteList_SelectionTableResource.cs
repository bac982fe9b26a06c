/*
 * Binds SelectionTableResource to FileExtensionWhiteList without adding members, so its behaviour
 * changes only with the base class.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for FileExtensionWhiteList, served by the generic selection resource.
    /// </summary>
    internal class FileExtensionWhiteList_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.FileExtensionWhiteList>, IFileExtensionWhiteList_SelectionTableResource
    {
        /// <summary>
        /// global:: keeps the model types resolving from the root namespace rather than through
        /// Repository.Core.Repository; every argument reaches the base unchanged and in order.
        /// </summary>
        public FileExtensionWhiteList_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.FileExtensionWhiteList> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.FileExtensionWhiteList> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
