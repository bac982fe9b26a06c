using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for ProxyServiceCertificate, served by the generic default resource.
    /// </summary>
    internal class ProxyServiceCertificate_DefaultResource : DefaultResource<global::Repository.Domain.Model.ProxyServiceCertificate>, IProxyServiceCertificate_DefaultResource
    {
    }
}
