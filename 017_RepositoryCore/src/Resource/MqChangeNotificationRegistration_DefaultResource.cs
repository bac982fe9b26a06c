using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for MqChangeNotificationRegistration, served by the generic default resource.
    /// </summary>
    internal class MqChangeNotificationRegistration_DefaultResource : DefaultResource<global::Repository.Domain.Model.MqChangeNotificationRegistration>, IMqChangeNotificationRegistration_DefaultResource
    {
    }
}
