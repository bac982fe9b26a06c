/*
 * Equality comparer that treats resource objects as equal when their IDs match, with one shared
 * Instance for reuse. A null on either side, including both, compares unequal.
 */
using System.Collections.Generic;
using Garvovex.RulesEngine.Interfaces;

namespace Repository.Domain.Model.Comparers
{
    public class IDObjectEqualityComparer : IEqualityComparer<IResourceObject>
    {
        public static IDObjectEqualityComparer Instance { get; } = new IDObjectEqualityComparer();

        public bool Equals(IResourceObject x, IResourceObject y)
        {
            return x != null && y != null && x.ID == y.ID;
        }
        public int GetHashCode(IResourceObject obj)
        {
            return obj.ID.GetHashCode();
        }
    }
}
