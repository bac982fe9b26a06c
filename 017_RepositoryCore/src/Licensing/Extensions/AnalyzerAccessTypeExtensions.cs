/*
 * Helpers over analyzer access records: a count of distinct users that several license totals are
 * built on, and a rule for when a record may be deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Repository.Domain.Model;

namespace Repository.Core.Licensing.Extensions
{
    public static class AnalyzerAccessTypeExtensions
    {
        public static int SpecialCount(this IEnumerable<LicenseAnalyzerAccessType> analyzerAccessTypes)
        {
            // Records sharing a user count once, and a record with no user counts under its own
            // ID. For example, two records for user 5 and one record with no user give 2.
            return analyzerAccessTypes.GroupBy(x => (x.User?.ID ?? x.ID)).Count();
        }

        public static int SpecialCount(this IEnumerable<LicenseAnalyzerAccessType> analyzerAccessTypes, Func<LicenseAnalyzerAccessType, bool> predicate)
        {
            return SpecialCount(analyzerAccessTypes.Where(predicate));
        }

        public static bool AllowDelete(this LicenseAnalyzerAccessType item, ILicenseContainer license)
        {
            if (license != null && license.IsTestLicense)
            {
                return true;
            }
            
            // Apart from test licenses, a record becomes deletable only once its last use is older
            // than the seven-day quarantine period.
            return item.LastUsed < DateTime.Now - LicenseInfo.QuarantineDuration;
        }
    }
}
