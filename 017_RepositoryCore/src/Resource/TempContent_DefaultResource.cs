using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for TempContent, served by the generic default resource.
    /// </summary>
    internal class TempContent_DefaultResource : DefaultResource<global::Repository.Domain.Model.TempContent>, ITempContent_DefaultResource
    {
    }
}
