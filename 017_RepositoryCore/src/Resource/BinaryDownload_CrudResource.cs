/*
 * Ties the generic CRUD resource to the BinaryDownload model behind IBinaryDownload_CrudResource;
 * with no members of its own, its behaviour is entirely that of CrudResource.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for BinaryDownload, served by the generic CRUD resource.
    /// </summary>
    internal class BinaryDownload_CrudResource : CrudResource<global::Repository.Domain.Model.BinaryDownload>, IBinaryDownload_CrudResource
    {
        /// <summary>
        /// Hands the repository, expression builder and sorter straight to the base; only a
        /// repository typed to BinaryDownload fits the base's type argument.
        /// </summary>
        public BinaryDownload_CrudResource(IModelRepository<global::Repository.Domain.Model.BinaryDownload> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
