using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for SyncSession, served by the generic CRUD resource.
    /// </summary>
    internal class SyncSession_CrudResource : CrudResource<global::Repository.Domain.Model.SyncSession>, ISyncSession_CrudResource
    {
        public SyncSession_CrudResource(IModelRepository<global::Repository.Domain.Model.SyncSession> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
