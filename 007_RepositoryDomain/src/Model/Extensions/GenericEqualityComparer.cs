using System;
using System.Collections.Generic;

namespace Repository.Domain.Model.Extensions
{
    /// <summary>
    /// Compares objects by a key taken from each, for example definitions by Name. Two nulls are
    /// equal; a null and an object are not.
    /// </summary>
    public class GenericEqualityComparer<T, TKey> : IEqualityComparer<T>
    {
        private readonly Func<T, TKey> _keySelector;

        public GenericEqualityComparer(Func<T, TKey> keySelector)
        {
            _keySelector = keySelector ?? throw new ArgumentNullException(nameof(keySelector));
        }

        public bool Equals(T x, T y)
        {
            if (x == null || y == null)
            {
                return x == null && y == null;
            }
            return EqualityComparer<TKey>.Default.Equals(_keySelector(x), _keySelector(y));
        }

        public int GetHashCode(T obj)
        {
            var key = obj == null ? default(TKey) : _keySelector(obj);
            return key == null ? 0 : EqualityComparer<TKey>.Default.GetHashCode(key);
        }
    }
}
