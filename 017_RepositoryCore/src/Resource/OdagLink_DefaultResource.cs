using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for OdagLink, served by the generic default resource.
    /// </summary>
    internal class OdagLink_DefaultResource : DefaultResource<global::Repository.Domain.Model.OdagLink>, IOdagLink_DefaultResource
    {
    }
}
