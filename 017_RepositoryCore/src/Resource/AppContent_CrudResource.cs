using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for AppContent, served by the generic CRUD resource.
    /// </summary>
    internal class AppContent_CrudResource : CrudResource<global::Repository.Domain.Model.AppContent>, IAppContent_CrudResource
    {
        public AppContent_CrudResource(IModelRepository<global::Repository.Domain.Model.AppContent> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
