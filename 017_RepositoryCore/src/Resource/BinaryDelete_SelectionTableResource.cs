/*
 * Specialises the generic selection-and-table resource for BinaryDelete under
 * IBinaryDelete_SelectionTableResource. It declares nothing beyond a constructor, so its routes
 * are those of the base class.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for BinaryDelete, served by the generic selection resource.
    /// </summary>
    internal class BinaryDelete_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.BinaryDelete>, IBinaryDelete_SelectionTableResource
    {
        /// <summary>
        /// Forwards the BinaryDelete model and table repositories, the Selection repository, the
        /// expression builder and the sorter to the base, keeping the order of the parameters.
        /// </summary>
        public BinaryDelete_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.BinaryDelete> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.BinaryDelete> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
