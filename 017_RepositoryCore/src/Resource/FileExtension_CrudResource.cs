/*
 * Ties the generic CRUD base to the FileExtension model and exposes it as
 * IFileExtension_CrudResource, with no members of its own.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for FileExtension, served by the generic CRUD resource.
    /// </summary>
    internal class FileExtension_CrudResource : CrudResource<global::Repository.Domain.Model.FileExtension>, IFileExtension_CrudResource
    {
        /// <summary>
        /// Forwards the three dependencies to the base constructor untouched; this class keeps no
        /// field and runs no logic of its own.
        /// </summary>
        public FileExtension_CrudResource(IModelRepository<global::Repository.Domain.Model.FileExtension> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
