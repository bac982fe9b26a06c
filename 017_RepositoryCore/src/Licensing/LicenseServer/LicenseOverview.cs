/*
 * Carries the license overview from the license service, which supplies the license key and the
 * unit and overage counts per allotment. Copy clones the allotment array element by element and
 * keeps a null array null.
 */
using System.Linq;

namespace Repository.Core.Licensing.LicenseServer
{
    public class LicenseOverview
    {
        public string LicenseNumber { get; set; }
        public string LicenseKey { get; set; }
        public string Valid { get; set; }
        public bool BlackListed { get; set; }
        public LicenseOverviewAllotment[] Allotments { get; set; }

        public LicenseOverview Copy() =>
            new LicenseOverview
            {
                LicenseNumber = LicenseNumber,
                LicenseKey = LicenseKey,
                Valid = Valid,
                BlackListed = BlackListed,
                Allotments = Allotments?.Select(feature => feature.Copy()).ToArray()
            };
    }
}
