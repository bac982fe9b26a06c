using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for LicenseAnalyzerAccessUsage, served by the generic default resource.
    /// </summary>
    internal class LicenseAnalyzerAccessUsage_DefaultResource : DefaultResource<global::Repository.Domain.Model.LicenseAnalyzerAccessUsage>, ILicenseAnalyzerAccessUsage_DefaultResource
    {
    }
}
