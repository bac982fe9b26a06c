/*
 * Lets SystemNotification use SelectionTableResource without any type-specific code; the
 * constructor is the class's only member.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for SystemNotification, served by the generic selection resource.
    /// </summary>
    internal class SystemNotification_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.SystemNotification>, ISystemNotification_SelectionTableResource
    {
        /// <summary>
        /// Arguments go to the base unchecked and in declared order, so if the base constructor's
        /// parameter list changes, this and every sibling resource must be edited to match.
        /// </summary>
        public SystemNotification_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.SystemNotification> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.SystemNotification> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
