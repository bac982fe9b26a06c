/*
 * Treats two static content references as equal when their IDs match, and hashes by ID alone, so
 * other properties never affect equality.
 */
using System.Collections.Generic;
using Repository.Domain.Model;

namespace Repository.Core.Seeding
{
    internal class StaticContentRefComparer : IEqualityComparer<StaticContentReference>
    {
        public bool Equals(StaticContentReference x, StaticContentReference y)
        {
            return x.ID == y.ID;
        }

        public int GetHashCode(StaticContentReference reference)
        {
            return reference.ID.GetHashCode();
        }
    }
}
