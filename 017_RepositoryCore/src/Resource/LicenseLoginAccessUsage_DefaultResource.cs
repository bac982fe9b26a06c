using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for LicenseLoginAccessUsage, served by the generic default resource.
    /// </summary>
    internal class LicenseLoginAccessUsage_DefaultResource : DefaultResource<global::Repository.Domain.Model.LicenseLoginAccessUsage>, ILicenseLoginAccessUsage_DefaultResource
    {
    }
}
