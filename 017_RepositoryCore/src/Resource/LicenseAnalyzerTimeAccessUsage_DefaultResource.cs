using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for LicenseAnalyzerTimeAccessUsage, served by the generic default resource.
    /// </summary>
    internal class LicenseAnalyzerTimeAccessUsage_DefaultResource : DefaultResource<global::Repository.Domain.Model.LicenseAnalyzerTimeAccessUsage>, ILicenseAnalyzerTimeAccessUsage_DefaultResource
    {
    }
}
