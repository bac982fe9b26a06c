using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for LicenseAnalyzerAccessGroup, served by the generic default resource.
    /// </summary>
    internal class LicenseAnalyzerAccessGroup_DefaultResource : DefaultResource<global::Repository.Domain.Model.LicenseAnalyzerAccessGroup>, ILicenseAnalyzerAccessGroup_DefaultResource
    {
    }
}
