/*
 * Binds the Stream model to the generic selection and table resource; the class holds no state or
 * logic of its own, so its behaviour comes from SelectionTableResource.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for Stream, served by the generic selection resource.
    /// </summary>
    internal class Stream_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.Stream>, IStream_SelectionTableResource
    {
        /// <summary>
        /// Forwards all five dependencies to the base unchanged and in the same order, with no null
        /// checks here.
        /// </summary>
        public Stream_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.Stream> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.Stream> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
