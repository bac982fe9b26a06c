using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for ExecutionResult, served by the generic default resource.
    /// </summary>
    internal class ExecutionResult_DefaultResource : DefaultResource<global::Repository.Domain.Model.ExecutionResult>, IExecutionResult_DefaultResource
    {
    }
}
