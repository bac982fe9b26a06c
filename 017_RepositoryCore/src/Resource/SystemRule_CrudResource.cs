using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for SystemRule, served by the generic CRUD resource.
    /// </summary>
    internal class SystemRule_CrudResource : CrudResource<global::Repository.Domain.Model.SystemRule>, ISystemRule_CrudResource
    {
        public SystemRule_CrudResource(IModelRepository<global::Repository.Domain.Model.SystemRule> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
