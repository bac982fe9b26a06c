/*
 * Reuses the generic selection-and-table resource for ServerNodeConfiguration without adding
 * members. The global:: qualifier is needed because a bare Repository.Domain inside
 * Repository.Core.Resource would be looked up under Repository.Core.Repository first.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for ServerNodeConfiguration, served by the generic selection resource.
    /// </summary>
    internal class ServerNodeConfiguration_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.ServerNodeConfiguration>, IServerNodeConfiguration_SelectionTableResource
    {
        /// <summary>
        /// Takes a ServerNodeConfiguration repository, a Selection repository and a
        /// ServerNodeConfiguration table repository plus the expression builder and sorter, and
        /// hands all five to the base unchanged.
        /// </summary>
        public ServerNodeConfiguration_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.ServerNodeConfiguration> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.ServerNodeConfiguration> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
