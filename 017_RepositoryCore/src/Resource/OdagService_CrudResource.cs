using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for OdagService, served by the generic CRUD resource.
    /// </summary>
    internal class OdagService_CrudResource : CrudResource<global::Repository.Domain.Model.OdagService>, IOdagService_CrudResource
    {
        public OdagService_CrudResource(IModelRepository<global::Repository.Domain.Model.OdagService> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
