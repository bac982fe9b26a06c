using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for LicenseProfessionalAccessType, served by the generic default resource.
    /// </summary>
    internal class LicenseProfessionalAccessType_DefaultResource : DefaultResource<global::Repository.Domain.Model.LicenseProfessionalAccessType>, ILicenseProfessionalAccessType_DefaultResource
    {
    }
}
