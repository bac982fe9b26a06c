using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for OdagLink, served by the generic CRUD resource.
    /// </summary>
    internal class OdagLink_CrudResource : CrudResource<global::Repository.Domain.Model.OdagLink>, IOdagLink_CrudResource
    {
        public OdagLink_CrudResource(IModelRepository<global::Repository.Domain.Model.OdagLink> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
