using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for ExecutionResultDetail, served by the generic default resource.
    /// </summary>
    internal class ExecutionResultDetail_DefaultResource : DefaultResource<global::Repository.Domain.Model.ExecutionResultDetail>, IExecutionResultDetail_DefaultResource
    {
    }
}
