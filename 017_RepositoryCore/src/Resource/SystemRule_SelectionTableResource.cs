/*
 * Ties SystemRule to the generic selection and table resource; since no members are overridden,
 * SystemRule selections and tables behave exactly as the base defines.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for SystemRule, served by the generic selection resource.
    /// </summary>
    internal class SystemRule_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.SystemRule>, ISystemRule_SelectionTableResource
    {
        /// <summary>
        /// Every repository is typed for SystemRule except the Selection repository, whose type is
        /// the same in every selection resource.
        /// </summary>
        public SystemRule_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.SystemRule> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.SystemRule> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
