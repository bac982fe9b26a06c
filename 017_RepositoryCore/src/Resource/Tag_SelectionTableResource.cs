/*
 * Provides Tag with the selection and table routes of SelectionTableResource; the class
 * contributes only its generic argument and constructor.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for Tag, served by the generic selection resource.
    /// </summary>
    internal class Tag_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.Tag>, ITag_SelectionTableResource
    {
        /// <summary>
        /// Each dependency is supplied by whoever constructs the class and passed straight through;
        /// the Tag-typed repositories are the only difference from the sibling resources.
        /// </summary>
        public Tag_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.Tag> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.Tag> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
