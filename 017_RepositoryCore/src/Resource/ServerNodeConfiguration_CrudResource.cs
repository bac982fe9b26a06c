/*
 * Closes the generic CRUD resource over ServerNodeConfiguration; all route handling is inherited,
 * and the class adds only its constructor and type-specific interface.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for ServerNodeConfiguration, served by the generic CRUD resource.
    /// </summary>
    internal class ServerNodeConfiguration_CrudResource : CrudResource<global::Repository.Domain.Model.ServerNodeConfiguration>, IServerNodeConfiguration_CrudResource
    {
        /// <summary>
        /// The repository's type argument must match the base's, here ServerNodeConfiguration; the
        /// builder and sorter pass through with it unchanged.
        /// </summary>
        public ServerNodeConfiguration_CrudResource(IModelRepository<global::Repository.Domain.Model.ServerNodeConfiguration> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
