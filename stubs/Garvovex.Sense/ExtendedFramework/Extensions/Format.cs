// Stand-in for the maker's Garvovex.Sense.ExtendedFramework.Extensions.Format: text formatted with the invariant
// culture.
using System;
using System.Globalization;

namespace Garvovex.Sense.ExtendedFramework.Extensions
{
    public static class Format
    {
        public static string AsInvariant(FormattableString formattable)
        {
            return formattable?.ToString(CultureInfo.InvariantCulture);
        }

        public static string AsInvariant(this IFormattable value)
        {
            return value?.ToString(null, CultureInfo.InvariantCulture);
        }

        /// <summary>A text that is already formatted (an interpolated string used as a plain string) stays as it is.</summary>
        public static string AsInvariant(this string value)
        {
            return value;
        }
    }
}
