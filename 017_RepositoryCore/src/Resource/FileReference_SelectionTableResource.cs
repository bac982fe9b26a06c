/*
 * Binds SelectionTableResource to FileReference; the class body is only a constructor, so the
 * interface is satisfied by inherited members.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for FileReference, served by the generic selection resource.
    /// </summary>
    internal class FileReference_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.FileReference>, IFileReference_SelectionTableResource
    {
        /// <summary>
        /// Forwards the FileReference repository, the Selection repository, the FileReference table
        /// repository, the expression builder and the sorter to the base, in that order.
        /// </summary>
        public FileReference_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.FileReference> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.FileReference> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
