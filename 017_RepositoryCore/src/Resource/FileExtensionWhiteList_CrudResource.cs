/*
 * Binds the generic CrudResource to FileExtensionWhiteList; changes to its CRUD behaviour belong
 * in the base class shared with the other CRUD resources.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for FileExtensionWhiteList, served by the generic CRUD resource.
    /// </summary>
    internal class FileExtensionWhiteList_CrudResource : CrudResource<global::Repository.Domain.Model.FileExtensionWhiteList>, IFileExtensionWhiteList_CrudResource
    {
        /// <summary>
        /// The three arguments are passed through unchanged; nothing is validated here.
        /// </summary>
        public FileExtensionWhiteList_CrudResource(IModelRepository<global::Repository.Domain.Model.FileExtensionWhiteList> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
