using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for SchedulerService, served by the generic default resource.
    /// </summary>
    internal class SchedulerService_DefaultResource : DefaultResource<global::Repository.Domain.Model.SchedulerService>, ISchedulerService_DefaultResource
    {
    }
}
