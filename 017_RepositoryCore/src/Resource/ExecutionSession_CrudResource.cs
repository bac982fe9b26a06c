/*
 * Binds the generic CrudResource to ExecutionSession and exposes it through
 * IExecutionSession_CrudResource, adding no logic.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for ExecutionSession, served by the generic CRUD resource.
    /// </summary>
    internal class ExecutionSession_CrudResource : CrudResource<global::Repository.Domain.Model.ExecutionSession>, IExecutionSession_CrudResource
    {
        /// <summary>
        /// Hands the typed repository, expression builder and sorter to the base unchanged; the
        /// base constructor's parameter order must be kept.
        /// </summary>
        public ExecutionSession_CrudResource(IModelRepository<global::Repository.Domain.Model.ExecutionSession> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
