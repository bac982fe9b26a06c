/*
 * Treats two persistable objects as equal when their IDs match, even if they are distinct
 * instances; a null argument makes the pair unequal, even two nulls.
 */
using Repository.Domain.Model.Interfaces;
using System.Collections.Generic;

namespace Repository.Domain.Model.Comparers
{
    public class IDObjectEqualityComparer<T> : IEqualityComparer<T>
        where T : class, IPersistableObject
    {
        public bool Equals(T x, T y)
        {
            return x != null && y != null && x.ID == y.ID;
        }

        public int GetHashCode(T obj)
        {
            // Hashes the ID's string form, so equal IDs give equal hashes as Equals requires.
            return obj.ID.ToString().GetHashCode();
        }

    }
}
