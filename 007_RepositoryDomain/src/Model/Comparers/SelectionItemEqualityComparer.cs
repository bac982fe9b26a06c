/*
 * Generic equality comparer for SelectionItem types that matches on ObjectID alone; a null on
 * either side, including both, compares unequal.
 */
using System.Collections.Generic;

namespace Repository.Domain.Model.Comparers
{
    public class SelectionItemEqualityComparer<T> : IEqualityComparer<T> where T : global::Repository.Domain.Model.SelectionItem
    {
        public bool Equals(T x, T y)
        {
            return x != null && y != null && x.ObjectID == y.ObjectID;
        }
        public int GetHashCode(T obj)
        {
            return obj.ObjectID.GetHashCode();
        }
    }
}
