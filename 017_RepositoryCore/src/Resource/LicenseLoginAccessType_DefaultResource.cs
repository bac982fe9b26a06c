using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for LicenseLoginAccessType, served by the generic default resource.
    /// </summary>
    internal class LicenseLoginAccessType_DefaultResource : DefaultResource<global::Repository.Domain.Model.LicenseLoginAccessType>, ILicenseLoginAccessType_DefaultResource
    {
    }
}
