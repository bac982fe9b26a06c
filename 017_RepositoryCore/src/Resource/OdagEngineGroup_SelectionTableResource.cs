/*
 * Makes the generic selection and table resource serve OdagEngineGroup. The type parameter is the
 * class's only contribution, and every request is handled by inherited members.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for OdagEngineGroup, served by the generic selection resource.
    /// </summary>
    internal class OdagEngineGroup_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.OdagEngineGroup>, IOdagEngineGroup_SelectionTableResource
    {
        /// <summary>
        /// Forwards its dependencies in the base's declared order. Both the entity repository and
        /// the table repository must be typed to OdagEngineGroup, matching the base's type
        /// argument.
        /// </summary>
        public OdagEngineGroup_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.OdagEngineGroup> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.OdagEngineGroup> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
