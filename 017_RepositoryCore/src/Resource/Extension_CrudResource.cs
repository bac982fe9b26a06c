using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for Extension, served by the generic CRUD resource.
    /// </summary>
    internal class Extension_CrudResource : CrudResource<global::Repository.Domain.Model.Extension>, IExtension_CrudResource
    {
        public Extension_CrudResource(IModelRepository<global::Repository.Domain.Model.Extension> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
