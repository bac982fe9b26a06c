/*
 * Gives SchemaEvent the generic selection and table routes by fixing SelectionTableResource's type
 * argument; the class carries no state or logic of its own.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for SchemaEvent, served by the generic selection resource.
    /// </summary>
    internal class SchemaEvent_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.SchemaEvent>, ISchemaEvent_SelectionTableResource
    {
        /// <summary>
        /// Forwards the three repositories, expression builder and sorter to the base in matching
        /// order.
        /// </summary>
        public SchemaEvent_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.SchemaEvent> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.SchemaEvent> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
