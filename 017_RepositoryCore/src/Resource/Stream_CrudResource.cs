using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for Stream, served by the generic CRUD resource.
    /// </summary>
    internal class Stream_CrudResource : CrudResource<global::Repository.Domain.Model.Stream>, IStream_CrudResource
    {
        public Stream_CrudResource(IModelRepository<global::Repository.Domain.Model.Stream> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
