// Stand-in for the maker's flags-enum extension in Garvovex.Sense.ExtendedFramework.Extensions: AsList gives the
// single flags that a [Flags] value holds, in ascending order.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garvovex.Sense.ExtendedFramework.Extensions
{
    public static class EnumExtensions
    {
        public static IEnumerable<T> AsList<T>(this T flags) where T : struct, Enum
        {
            var value = Convert.ToUInt64(flags);
            return Enum.GetValues(typeof(T)).Cast<T>()
                .Select(flag => new { Flag = flag, Bits = Convert.ToUInt64(flag) })
                .Where(x => x.Bits != 0 && (x.Bits & (x.Bits - 1)) == 0 && (value & x.Bits) == x.Bits)
                .OrderBy(x => x.Bits)
                .Select(x => x.Flag)
                .Distinct()
                .ToList();
        }

        /// <summary>True when every bit of flag is set in flags.</summary>
        public static bool IsSet<T>(this T flags, T flag) where T : struct, Enum
        {
            var bits = Convert.ToUInt64(flag);
            return (Convert.ToUInt64(flags) & bits) == bits;
        }
    }
}
