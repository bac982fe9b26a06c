// Stand-in for the maker's Garvovex.Sense.ExtendedFramework.Extensions.ListExtensions: AddRange for
// any collection (IList, dictionaries, ...) and ForEach for any sequence, not only List<T>.
using System;
using System.Collections.Generic;

namespace Garvovex.Sense.ExtendedFramework.Extensions
{
    public static class ListExtensions
    {
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            if (collection == null) throw new ArgumentNullException(nameof(collection));
            if (items == null) return;
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
            }
        }
    }
}
