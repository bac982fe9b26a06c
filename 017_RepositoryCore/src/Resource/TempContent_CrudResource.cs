using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for TempContent, served by the generic CRUD resource.
    /// </summary>
    internal class TempContent_CrudResource : CrudResource<global::Repository.Domain.Model.TempContent>, ITempContent_CrudResource
    {
        public TempContent_CrudResource(IModelRepository<global::Repository.Domain.Model.TempContent> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
