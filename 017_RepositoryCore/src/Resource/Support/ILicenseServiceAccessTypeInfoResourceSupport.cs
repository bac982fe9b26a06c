/*
 * Derives analyzer time access details from a license container.
 */
using Repository.Core.Licensing;
using Repository.Domain.Model;

namespace Repository.Core.Resource.Support
{
    public interface ILicenseServiceAccessTypeInfoResourceSupport
    {
        AccessTypeOverviewAnalyzerTimeAccessDetails GetAnalyzerTimeAccessDetails(ILicenseContainer licenseContainer);
    }
}
