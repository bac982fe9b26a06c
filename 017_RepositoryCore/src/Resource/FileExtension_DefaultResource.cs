using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for FileExtension, served by the generic default resource.
    /// </summary>
    internal class FileExtension_DefaultResource : DefaultResource<global::Repository.Domain.Model.FileExtension>, IFileExtension_DefaultResource
    {
    }
}
