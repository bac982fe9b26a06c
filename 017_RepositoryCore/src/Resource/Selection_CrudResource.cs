using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for Selection, served by the generic CRUD resource.
    /// </summary>
    internal class Selection_CrudResource : CrudResource<global::Repository.Domain.Model.Selection>, ISelection_CrudResource
    {
        public Selection_CrudResource(IModelRepository<global::Repository.Domain.Model.Selection> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
