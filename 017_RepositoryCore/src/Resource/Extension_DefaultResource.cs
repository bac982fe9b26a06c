using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for Extension, served by the generic default resource.
    /// </summary>
    internal class Extension_DefaultResource : DefaultResource<global::Repository.Domain.Model.Extension>, IExtension_DefaultResource
    {
    }
}
