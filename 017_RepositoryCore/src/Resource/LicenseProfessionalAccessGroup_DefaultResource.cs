using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for LicenseProfessionalAccessGroup, served by the generic default resource.
    /// </summary>
    internal class LicenseProfessionalAccessGroup_DefaultResource : DefaultResource<global::Repository.Domain.Model.LicenseProfessionalAccessGroup>, ILicenseProfessionalAccessGroup_DefaultResource
    {
    }
}
