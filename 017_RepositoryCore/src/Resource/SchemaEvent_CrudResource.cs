using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for SchemaEvent, served by the generic CRUD resource.
    /// </summary>
    internal class SchemaEvent_CrudResource : CrudResource<global::Repository.Domain.Model.SchemaEvent>, ISchemaEvent_CrudResource
    {
        public SchemaEvent_CrudResource(IModelRepository<global::Repository.Domain.Model.SchemaEvent> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
