using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for SystemNotification, served by the generic default resource.
    /// </summary>
    internal class SystemNotification_DefaultResource : DefaultResource<global::Repository.Domain.Model.SystemNotification>, ISystemNotification_DefaultResource
    {
    }
}
