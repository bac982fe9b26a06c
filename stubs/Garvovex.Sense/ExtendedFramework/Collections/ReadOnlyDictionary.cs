// Stand-in for the maker's Garvovex.Sense.ExtendedFramework.Collections.ReadOnlyDictionary: a read-only view of a
// dictionary, empty when made without one.
using System.Collections.Generic;

namespace Garvovex.Sense.ExtendedFramework.Collections
{
    public class ReadOnlyDictionary<TKey, TValue> : System.Collections.ObjectModel.ReadOnlyDictionary<TKey, TValue>
    {
        public ReadOnlyDictionary() : base(new Dictionary<TKey, TValue>())
        {
        }

        public ReadOnlyDictionary(IDictionary<TKey, TValue> dictionary) : base(dictionary)
        {
        }
    }
}
