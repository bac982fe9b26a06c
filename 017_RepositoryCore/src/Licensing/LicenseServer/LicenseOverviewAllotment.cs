/*
 * One allotment entry of a license overview with its usage class and unit counts; the parser reads
 * Units and Overage, and Copy returns an independent copy of all five values.
 */
namespace Repository.Core.Licensing.LicenseServer
{
    public class LicenseOverviewAllotment
    {
        public string Name { get; set; }
        public string UsageClass { get; set; }
        public int UnitsUsed { get; set; }
        public int Units { get; set; }
        public int Overage { get; set; }

        public LicenseOverviewAllotment Copy() =>
            new LicenseOverviewAllotment
            {
                Name = Name,
                UsageClass = UsageClass,
                UnitsUsed = UnitsUsed,
                Units = Units,
                Overage = Overage
            };
    }
}
