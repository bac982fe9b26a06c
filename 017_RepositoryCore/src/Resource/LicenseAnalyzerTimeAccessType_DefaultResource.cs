using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for LicenseAnalyzerTimeAccessType, served by the generic default resource.
    /// </summary>
    internal class LicenseAnalyzerTimeAccessType_DefaultResource : DefaultResource<global::Repository.Domain.Model.LicenseAnalyzerTimeAccessType>, ILicenseAnalyzerTimeAccessType_DefaultResource
    {
    }
}
