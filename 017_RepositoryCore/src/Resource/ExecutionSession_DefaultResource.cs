using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for ExecutionSession, served by the generic default resource.
    /// </summary>
    internal class ExecutionSession_DefaultResource : DefaultResource<global::Repository.Domain.Model.ExecutionSession>, IExecutionSession_DefaultResource
    {
    }
}
