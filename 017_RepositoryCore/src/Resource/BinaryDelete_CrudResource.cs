using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for BinaryDelete, served by the generic CRUD resource.
    /// </summary>
    internal class BinaryDelete_CrudResource : CrudResource<global::Repository.Domain.Model.BinaryDelete>, IBinaryDelete_CrudResource
    {
        public BinaryDelete_CrudResource(IModelRepository<global::Repository.Domain.Model.BinaryDelete> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
