/*
 * Specialises SelectionTableResource for AnalyticConnection with no members of its own, so every
 * route's behaviour comes from the base class.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for AnalyticConnection, served by the generic selection resource.
    /// </summary>
    internal class AnalyticConnection_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.AnalyticConnection>, IAnalyticConnection_SelectionTableResource
    {
        /// <summary>
        /// Takes the AnalyticConnection repository, the Selection repository and an
        /// AnalyticConnection table repository plus expression builder and sorter, forwarding all
        /// five to the base in the same order.
        /// </summary>
        public AnalyticConnection_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.AnalyticConnection> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.AnalyticConnection> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
