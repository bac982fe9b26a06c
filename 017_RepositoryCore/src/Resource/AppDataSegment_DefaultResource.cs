using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for AppDataSegment, served by the generic default resource.
    /// </summary>
    internal class AppDataSegment_DefaultResource : DefaultResource<global::Repository.Domain.Model.AppDataSegment>, IAppDataSegment_DefaultResource
    {
    }
}
