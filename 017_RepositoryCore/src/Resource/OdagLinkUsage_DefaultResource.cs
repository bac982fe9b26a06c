using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for OdagLinkUsage, served by the generic default resource.
    /// </summary>
    internal class OdagLinkUsage_DefaultResource : DefaultResource<global::Repository.Domain.Model.OdagLinkUsage>, IOdagLinkUsage_DefaultResource
    {
    }
}
