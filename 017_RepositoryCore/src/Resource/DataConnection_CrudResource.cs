/*
 * Connects the generic CRUD base to the DataConnection model through IDataConnection_CrudResource;
 * no member is added or overridden.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for DataConnection, served by the generic CRUD resource.
    /// </summary>
    internal class DataConnection_CrudResource : CrudResource<global::Repository.Domain.Model.DataConnection>, IDataConnection_CrudResource
    {
        /// <summary>
        /// Passes the typed repository, the expression builder and the sorter straight through to
        /// the base, keeping no field of its own.
        /// </summary>
        public DataConnection_CrudResource(IModelRepository<global::Repository.Domain.Model.DataConnection> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
