using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for LicenseUserAccessUsage, served by the generic default resource.
    /// </summary>
    internal class LicenseUserAccessUsage_DefaultResource : DefaultResource<global::Repository.Domain.Model.LicenseUserAccessUsage>, ILicenseUserAccessUsage_DefaultResource
    {
    }
}
