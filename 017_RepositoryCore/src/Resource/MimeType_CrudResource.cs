using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for MimeType, served by the generic CRUD resource.
    /// </summary>
    internal class MimeType_CrudResource : CrudResource<global::Repository.Domain.Model.MimeType>, IMimeType_CrudResource
    {
        public MimeType_CrudResource(IModelRepository<global::Repository.Domain.Model.MimeType> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
