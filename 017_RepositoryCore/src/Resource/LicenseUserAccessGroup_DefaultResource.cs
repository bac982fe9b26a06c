using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for LicenseUserAccessGroup, served by the generic default resource.
    /// </summary>
    internal class LicenseUserAccessGroup_DefaultResource : DefaultResource<global::Repository.Domain.Model.LicenseUserAccessGroup>, ILicenseUserAccessGroup_DefaultResource
    {
    }
}
