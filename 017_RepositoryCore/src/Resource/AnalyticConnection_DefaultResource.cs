using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for AnalyticConnection, served by the generic default resource.
    /// </summary>
    internal class AnalyticConnection_DefaultResource : DefaultResource<global::Repository.Domain.Model.AnalyticConnection>, IAnalyticConnection_DefaultResource
    {
    }
}
