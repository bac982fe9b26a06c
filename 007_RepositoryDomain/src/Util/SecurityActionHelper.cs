/*
 * Converts between SecurityActions flags and long bitmasks, and reads each type's allowed actions
 * from its AllowedSecurityActionsAttribute. FilterActions intersects a caller's privilege mask
 * with those allowed actions. The allowed-action masks are cached per type, but only for schema
 * path object types.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Domain.Attributes;
using Repository.Domain.Model;


namespace Repository.Domain.Util
{

    public static class SecurityActionHelper
    {
        public static SecurityActions[] AllActions = System.Enum.GetValues(typeof(SecurityActions)).Cast<SecurityActions>()
                .Except(new[] {SecurityActions.None, SecurityActions.All})
                .ToArray();

        /// <summary>
        /// Allowed-action masks keyed by type, filled only for schema path object types.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, long> _allowActionDictionary = new ConcurrentDictionary<Type, long>();

        public static IEnumerable<string> BitmaskToStrings(this long mask)
        {
            return BitmaskToActions(mask).Select(x => x.ToString().ToLowerInvariant());
        }

        public static IEnumerable<SecurityActions> BitmaskToActions(this long mask)
        {
            return AllActions.Where(x => ((long)x & mask) != 0);
        }

        public static long ActionsToLong(IList<SecurityActions> actions)
        {
            long mask = 0;

            // A null list gives 0.
            actions?.ForEach(x => mask = mask | (long)x);

            return mask;
        }

        public static long AllowedActions(this Type type)
        {
            // Inherited attributes count; Single throws when the type has none or more than one
            // AllowedSecurityActionsAttribute.
            long Func(Type x) => x.GetCustomAttributes(typeof(AllowedSecurityActionsAttribute), true).Cast<AllowedSecurityActionsAttribute>().Single().Flags;

            // Other types reread the attribute on every call.
            return ModelRegistry.IsSchemaPathObjectType(type)
                ? _allowActionDictionary.GetOrAdd(type, Func)
                : Func(type);
        }

        public static IEnumerable<SecurityActions> FilterActions<T>(this long privilegesFilter) where T: IResourceObject
        {
            // Only actions both allowed for T and present in the filter survive; if T allows bits
            // 1 and 2 and the filter is 2 or 4, the result is the action with bit 2.
            return BitmaskToActions(AllowedActions(typeof(T)) & privilegesFilter);
        }
    }
}
