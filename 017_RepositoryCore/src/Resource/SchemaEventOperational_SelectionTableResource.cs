/*
 * Closes the generic selection-and-table resource over SchemaEventOperational. The global:: prefix
 * keeps the model's namespace path from resolving under Repository.Core.Repository, which is in
 * scope from inside Repository.Core.Resource.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for SchemaEventOperational, served by the generic selection resource.
    /// </summary>
    internal class SchemaEventOperational_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.SchemaEventOperational>, ISchemaEventOperational_SelectionTableResource
    {
        /// <summary>
        /// The entity and table repositories must both be closed over SchemaEventOperational, while
        /// the selection repository stays typed over Selection; the base receives all five as
        /// passed.
        /// </summary>
        public SchemaEventOperational_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.SchemaEventOperational> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.SchemaEventOperational> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
