/*
 * Binds ServerNodeHeartbeat to the generic selection-and-table resource; with no members of its
 * own, all selection and table handling is the base class's.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for ServerNodeHeartbeat, served by the generic selection resource.
    /// </summary>
    internal class ServerNodeHeartbeat_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.ServerNodeHeartbeat>, IServerNodeHeartbeat_SelectionTableResource
    {
        /// <summary>
        /// Only the Selection repository is not closed over ServerNodeHeartbeat; the entity and
        /// table repositories must be, to match the base's type argument. Every argument reaches
        /// the base untouched.
        /// </summary>
        public ServerNodeHeartbeat_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.ServerNodeHeartbeat> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.ServerNodeHeartbeat> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
