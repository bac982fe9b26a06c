using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for LicenseUserAccessType, served by the generic default resource.
    /// </summary>
    internal class LicenseUserAccessType_DefaultResource : DefaultResource<global::Repository.Domain.Model.LicenseUserAccessType>, ILicenseUserAccessType_DefaultResource
    {
    }
}
