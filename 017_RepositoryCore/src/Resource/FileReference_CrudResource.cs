/*
 * Connects the generic CRUD base to the FileReference model through IFileReference_CrudResource;
 * no member is added or overridden.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for FileReference, served by the generic CRUD resource.
    /// </summary>
    internal class FileReference_CrudResource : CrudResource<global::Repository.Domain.Model.FileReference>, IFileReference_CrudResource
    {
        /// <summary>
        /// Passes the typed repository, the expression builder and the sorter straight to the base,
        /// in the same order they arrive.
        /// </summary>
        public FileReference_CrudResource(IModelRepository<global::Repository.Domain.Model.FileReference> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
