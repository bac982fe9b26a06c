/*
 * Decodes a long bitmask into LicenseActions members, or into their lower-case names.
 */
using System.Collections.Generic;
using System.Linq;
using Repository.Domain.Model;


namespace Repository.Domain.Util
{
    public static class LicenseActionHelper
    {
        /// <summary>
        /// Excludes None and All, so only the individual actions can appear in results.
        /// </summary>
        public static LicenseActions[] AllActions = System.Enum.GetValues(typeof(LicenseActions)).Cast<LicenseActions>()
                .Except(new[] {LicenseActions.None, LicenseActions.All})
                .ToArray();

        public static IEnumerable<string> BitmaskToStrings(long mask)
        {
            // For example, a mask holding one action's bit yields that action's name in lower
            // case, in enum declaration order.
            return BitmaskToActions(mask).Select(x => x.ToString().ToLowerInvariant());
        }

        public static IEnumerable<LicenseActions> BitmaskToActions(long mask)
        {
            return AllActions.Where(x => ((long)x & mask) != 0);
        }
    }
}
