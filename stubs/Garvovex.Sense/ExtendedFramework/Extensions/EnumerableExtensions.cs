// Stand-in for the maker's Garvovex.Sense.ExtendedFramework.Extensions sequence helpers: a sequence as one
// comma-separated text (for log lines), replacing an element of a set and membership of a value in a list.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Garvovex.Sense.ExtendedFramework.Extensions
{
    public static class EnumerableExtensions
    {
        public static string AsCommaSeparatedString(this IEnumerable items)
        {
            return items == null ? string.Empty : string.Join(", ", items.Cast<object>());
        }

        /// <summary>Puts item in place of the equal element (if any); true when one was replaced.</summary>
        public static bool Replace<T>(this ISet<T> set, T item)
        {
            var replaced = set.Remove(item);
            set.Add(item);
            return replaced;
        }

        public static bool In<T>(this T value, params T[] values)
        {
            return values != null && values.Contains(value);
        }
    }
}
