/*
 * Gives SchemaEventOperational the generic CRUD routes by closing CrudResource over that model;
 * nothing beyond the constructor and the type-specific interface is added.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for SchemaEventOperational, served by the generic CRUD resource.
    /// </summary>
    internal class SchemaEventOperational_CrudResource : CrudResource<global::Repository.Domain.Model.SchemaEventOperational>, ISchemaEventOperational_CrudResource
    {
        /// <summary>
        /// Relays the SchemaEventOperational repository, expression builder and sorter to the base
        /// constructor in its own parameter order.
        /// </summary>
        public SchemaEventOperational_CrudResource(IModelRepository<global::Repository.Domain.Model.SchemaEventOperational> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
