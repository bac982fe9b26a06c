/*
 * Fixes the generic selection-and-table resource to EngineService and exposes it through
 * IEngineService_SelectionTableResource. No members are added or overridden, so the base class
 * supplies all of its behaviour.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for EngineService, served by the generic selection resource.
    /// </summary>
    internal class EngineService_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.EngineService>, IEngineService_SelectionTableResource
    {
        /// <summary>
        /// Hands the five dependencies to the base unchanged. The selection repository is typed on
        /// the shared Selection model, and the model and table repositories on EngineService.
        /// </summary>
        public EngineService_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.EngineService> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.EngineService> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
