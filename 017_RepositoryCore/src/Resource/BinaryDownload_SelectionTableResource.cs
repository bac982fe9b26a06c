/*
 * Binds the generic selection-and-table resource to BinaryDownload and exposes it through
 * IBinaryDownload_SelectionTableResource. Because it overrides nothing, the base class handles
 * every selection and table request.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for BinaryDownload, served by the generic selection resource.
    /// </summary>
    internal class BinaryDownload_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.BinaryDownload>, IBinaryDownload_SelectionTableResource
    {
        /// <summary>
        /// Hands the five dependencies to the base unchanged. The selection repository is typed on
        /// the shared Selection model, and the model and table repositories on BinaryDownload.
        /// </summary>
        public BinaryDownload_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.BinaryDownload> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.BinaryDownload> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
