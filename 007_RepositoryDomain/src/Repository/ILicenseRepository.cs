/*
 * Extends the License model repository with a lookup of the current license for a given product
 * level.
 */
using Repository.Domain.Model;

namespace Repository.Domain.Repository
{
    public interface ILicenseRepository : Common.IModelRepository<
        License>
    {
        License GetCurrentLicense(LicenseProductLevel level);
    }
}
