/*
 * Ties the generic selection-and-table resource to DataConnection and offers it as
 * IDataConnection_SelectionTableResource. It overrides nothing, so every selection and table route
 * runs through the base class unchanged.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for DataConnection, served by the generic selection resource.
    /// </summary>
    internal class DataConnection_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.DataConnection>, IDataConnection_SelectionTableResource
    {
        /// <summary>
        /// Forwards the DataConnection model and table repositories, the Selection repository, the
        /// expression builder and the sorter to the base in their declared order.
        /// </summary>
        public DataConnection_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.DataConnection> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.DataConnection> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
