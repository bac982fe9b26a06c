/*
 * Specialises the generic selection-and-table resource for ContentLibrary and exposes it through
 * IContentLibrary_SelectionTableResource. The only member is the constructor, so selection and
 * table behaviour comes from the base class.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for ContentLibrary, served by the generic selection resource.
    /// </summary>
    internal class ContentLibrary_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.ContentLibrary>, IContentLibrary_SelectionTableResource
    {
        /// <summary>
        /// Forwards each dependency to the base unchanged. The selection repository serves
        /// Selection objects, and the other two repositories serve ContentLibrary.
        /// </summary>
        public ContentLibrary_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.ContentLibrary> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.ContentLibrary> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
