/*
 * Converts between GenericRuleActions flag values and a long bitmask in both directions.
 */
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Domain.Model;


namespace Repository.Domain.Util
{
    public static class GenericRuleActionHelper
    {
        /// <summary>
        /// Every enum member except None and All, so decoding never returns those two names.
        /// </summary>
        public static GenericRuleActions[] AllActions = System.Enum.GetValues(typeof(GenericRuleActions)).Cast<GenericRuleActions>()
                .Except(new[] {GenericRuleActions.None, GenericRuleActions.All})
                .ToArray();

        public static IEnumerable<GenericRuleActions> BitmaskToActions(long mask)
        {
            // A member is returned when any of its bits overlaps the mask; a mask of 0 yields
            // nothing.
            return AllActions.Where(x => ((long)x & mask) != 0);
        }

        public static long ActionsToLong(IList<GenericRuleActions> actions)
        {
            long mask = 0;
            // A null list gives a mask of 0; duplicate actions do not change the result, since OR
            // is idempotent.
            actions?.ForEach(x => mask = mask | (long)x);
            return mask;
        }
    }
}
