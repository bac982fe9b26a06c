/*
 * Connects TempContent to SelectionTableResource; with no overrides, its selection and table
 * handling is whatever the base class implements.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for TempContent, served by the generic selection resource.
    /// </summary>
    internal class TempContent_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.TempContent>, ITempContent_SelectionTableResource
    {
        /// <summary>
        /// The global:: qualifier on the model type keeps Repository from resolving to the
        /// Repository.Core.Repository namespace named in this file's usings; all five arguments
        /// reach the base untouched.
        /// </summary>
        public TempContent_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.TempContent> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.TempContent> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
