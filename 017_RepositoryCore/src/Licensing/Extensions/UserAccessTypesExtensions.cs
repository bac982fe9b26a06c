/*
 * Counts user access entries per distinct user, using the entry's ID when no user is attached; for
 * example, two entries for one user plus one unassigned entry give 2. Deletion is allowed for a
 * test license or after the quarantine since LastUsed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Repository.Domain.Model;

namespace Repository.Core.Licensing.Extensions
{
  public static class UserAccessTypesExtensions
  {
    public static int SpecialCount(this IEnumerable<LicenseUserAccessType> userAccessTypes)
    {
      return userAccessTypes.GroupBy(x => x.User?.ID ?? x.ID).Count();
    }

    public static int SpecialCount(this IEnumerable<LicenseUserAccessType> userAccessTypes, Func<LicenseUserAccessType, bool> predicate)
    {
      return userAccessTypes.Where(predicate).SpecialCount();
    }

    public static bool AllowDelete(this LicenseUserAccessType item, ILicenseContainer license)
    {
      return license != null && license.IsTestLicense || item.LastUsed < DateTime.Now - LicenseInfo.QuarantineDuration;
    }
  }
}
