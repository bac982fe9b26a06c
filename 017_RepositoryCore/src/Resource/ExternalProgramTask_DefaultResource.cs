using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for ExternalProgramTask, served by the generic default resource.
    /// </summary>
    internal class ExternalProgramTask_DefaultResource : DefaultResource<global::Repository.Domain.Model.ExternalProgramTask>, IExternalProgramTask_DefaultResource
    {
    }
}
