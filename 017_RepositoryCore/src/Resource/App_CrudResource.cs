using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for App, served by the generic CRUD resource.
    /// </summary>
    internal class App_CrudResource : CrudResource<global::Repository.Domain.Model.App>, IApp_CrudResource
    {
        public App_CrudResource(IModelRepository<global::Repository.Domain.Model.App> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
