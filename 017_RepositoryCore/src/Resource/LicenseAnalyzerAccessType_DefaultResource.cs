using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for LicenseAnalyzerAccessType, served by the generic default resource.
    /// </summary>
    internal class LicenseAnalyzerAccessType_DefaultResource : DefaultResource<global::Repository.Domain.Model.LicenseAnalyzerAccessType>, ILicenseAnalyzerAccessType_DefaultResource
    {
    }
}
