using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for Tag, served by the generic CRUD resource.
    /// </summary>
    internal class Tag_CrudResource : CrudResource<global::Repository.Domain.Model.Tag>, ITag_CrudResource
    {
        public Tag_CrudResource(IModelRepository<global::Repository.Domain.Model.Tag> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
