/*
 * Counts professional access entries per distinct user, falling back to the entry's own ID when no
 * user is attached, and decides whether an entry may be removed. Deletion is allowed for a
 * test-license container or once LastUsed is older than LicenseInfo.QuarantineDuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Repository.Domain.Model;

namespace Repository.Core.Licensing.Extensions
{
  public static class ProfessionalAccessTypesExtensions
  {
    public static int SpecialCount(this IEnumerable<LicenseProfessionalAccessType> professionalAccessTypes)
    {
      return professionalAccessTypes.GroupBy(x => x.User?.ID ?? x.ID).Count();
    }

    public static int SpecialCount(this IEnumerable<LicenseProfessionalAccessType> professionalAccessTypes, Func<LicenseProfessionalAccessType, bool> predicate)
    {
      return professionalAccessTypes.Where(predicate).SpecialCount();
    }

    public static bool AllowDelete(this LicenseProfessionalAccessType item, ILicenseContainer license)
    {
      // Evaluates as (license non-null and a test license) or quarantine elapsed, so a null
      // license falls through to the date check.
      return license != null && license.IsTestLicense || item.LastUsed < DateTime.Now - LicenseInfo.QuarantineDuration;
    }
  }
}
