using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for OdagRequest, served by the generic CRUD resource.
    /// </summary>
    internal class OdagRequest_CrudResource : CrudResource<global::Repository.Domain.Model.OdagRequest>, IOdagRequest_CrudResource
    {
        public OdagRequest_CrudResource(IModelRepository<global::Repository.Domain.Model.OdagRequest> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
