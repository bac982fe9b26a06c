using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for FileExtensionWhiteList, served by the generic default resource.
    /// </summary>
    internal class FileExtensionWhiteList_DefaultResource : DefaultResource<global::Repository.Domain.Model.FileExtensionWhiteList>, IFileExtensionWhiteList_DefaultResource
    {
    }
}
