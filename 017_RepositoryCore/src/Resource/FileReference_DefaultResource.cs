using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for FileReference, served by the generic default resource.
    /// </summary>
    internal class FileReference_DefaultResource : DefaultResource<global::Repository.Domain.Model.FileReference>, IFileReference_DefaultResource
    {
    }
}
