/*
 * Decodes a long bitmask into the lower-case names of the SyncActions members it covers.
 */
using System.Collections.Generic;
using System.Linq;
using Repository.Domain.Model;

namespace Repository.Domain.Util
{
    public static class SyncActionHelper
    {
        /// <summary>
        /// None and All are excluded, so they never appear in the decoded names.
        /// </summary>
        public static SyncActions[] AllActions = System.Enum.GetValues(typeof(SyncActions)).Cast<SyncActions>()
                .Except(new[] { SyncActions.None, SyncActions.All })
                .ToArray();

        public static IEnumerable<string> BitmaskToStrings(long mask)
        {
            // Names follow enum declaration order; a member matches when any of its bits is set in
            // the mask.
            return AllActions.Where(x => ((long)x & mask) != 0).Select(x =>
                                                                     x.ToString()
                                                                      .ToLowerInvariant());
        }
    }
}
