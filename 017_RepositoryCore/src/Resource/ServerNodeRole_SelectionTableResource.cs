/*
 * Gives ServerNodeRole the generic selection and table routes by closing SelectionTableResource
 * over it and implementing a type-specific interface; there is no other code.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for ServerNodeRole, served by the generic selection resource.
    /// </summary>
    internal class ServerNodeRole_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.ServerNodeRole>, IServerNodeRole_SelectionTableResource
    {
        /// <summary>
        /// Forwards the ServerNodeRole and Selection repositories, the ServerNodeRole table
        /// repository, the expression builder and the sorter to the base, in that order.
        /// </summary>
        public ServerNodeRole_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.ServerNodeRole> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.ServerNodeRole> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
