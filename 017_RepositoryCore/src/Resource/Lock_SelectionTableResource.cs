/*
 * Gives Lock selection and table operations by deriving from SelectionTableResource. There is no
 * added state or logic, so the inherited base class decides all behaviour.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for Lock, served by the generic selection resource.
    /// </summary>
    internal class Lock_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.Lock>, ILock_SelectionTableResource
    {
        /// <summary>
        /// Forwards the entity, Selection and table repositories, then the expression builder and
        /// sorter, to the base in that order. The entity type is written with global:: to avoid
        /// namespace ambiguity.
        /// </summary>
        public Lock_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.Lock> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.Lock> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
