using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for AppObject, served by the generic CRUD resource.
    /// </summary>
    internal class AppObject_CrudResource : CrudResource<global::Repository.Domain.Model.AppObject>, IAppObject_CrudResource
    {
        public AppObject_CrudResource(IModelRepository<global::Repository.Domain.Model.AppObject> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
