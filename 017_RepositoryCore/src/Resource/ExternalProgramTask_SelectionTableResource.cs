/*
 * Binds SelectionTableResource to ExternalProgramTask and adds nothing, so selection and table
 * handling for this entity is defined in the base class.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for ExternalProgramTask, served by the generic selection resource.
    /// </summary>
    internal class ExternalProgramTask_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.ExternalProgramTask>, IExternalProgramTask_SelectionTableResource
    {
        /// <summary>
        /// Requires both an entity repository and a table repository for ExternalProgramTask, plus
        /// the Selection repository, all passed straight to the base.
        /// </summary>
        public ExternalProgramTask_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.ExternalProgramTask> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.ExternalProgramTask> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
