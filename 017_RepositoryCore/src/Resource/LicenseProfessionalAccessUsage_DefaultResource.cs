using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for LicenseProfessionalAccessUsage, served by the generic default resource.
    /// </summary>
    internal class LicenseProfessionalAccessUsage_DefaultResource : DefaultResource<global::Repository.Domain.Model.LicenseProfessionalAccessUsage>, ILicenseProfessionalAccessUsage_DefaultResource
    {
    }
}
