// Stand-in for the maker's Garvovex.Sense.Common object helper: acting on a value that may be null.
using System;

namespace Garvovex.Sense.Common
{
    public static class ObjectExtensions
    {
        /// <summary>Runs action on value unless it is null.</summary>
        public static void IfNotNull<T>(this T value, Action<T> action) where T : class
        {
            if (value != null) action(value);
        }
    }
}
