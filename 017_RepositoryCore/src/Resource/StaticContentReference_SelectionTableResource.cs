/*
 * Binds StaticContentReference to the generic selection-and-table resource with no members of its
 * own. The global:: qualifier keeps Repository.Domain from resolving under the
 * Repository.Core.Repository namespace visible here.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for StaticContentReference, served by the generic selection resource.
    /// </summary>
    internal class StaticContentReference_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.StaticContentReference>, IStaticContentReference_SelectionTableResource
    {
        /// <summary>
        /// Takes the StaticContentReference repository, the Selection repository and the
        /// StaticContentReference table repository plus the expression builder and sorter, and
        /// forwards all five to the base unchanged.
        /// </summary>
        public StaticContentReference_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.StaticContentReference> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.StaticContentReference> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
