using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for ExternalProgramTaskOperational, served by the generic default resource.
    /// </summary>
    internal class ExternalProgramTaskOperational_DefaultResource : DefaultResource<global::Repository.Domain.Model.ExternalProgramTaskOperational>, IExternalProgramTaskOperational_DefaultResource
    {
    }
}
