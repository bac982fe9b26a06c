using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for AppInternal, served by the generic CRUD resource.
    /// </summary>
    internal class AppInternal_CrudResource : CrudResource<global::Repository.Domain.Model.AppInternal>, IAppInternal_CrudResource
    {
        public AppInternal_CrudResource(IModelRepository<global::Repository.Domain.Model.AppInternal> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
