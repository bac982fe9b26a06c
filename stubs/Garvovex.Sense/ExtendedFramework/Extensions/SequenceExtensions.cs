// Stand-in for the maker's Garvovex.Sense.ExtendedFramework.Extensions sequence helpers: a sequence cast to an
// element type known at run time, and Distinct by an equality (and hash) given as delegates.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Garvovex.Sense.ExtendedFramework.Extensions
{
    public static class SequenceExtensions
    {
        /// <summary>The items as an IEnumerable&lt;type&gt; (Enumerable.Cast with the type given at run time).</summary>
        public static IEnumerable Cast(this IEnumerable source, Type type)
        {
            return (IEnumerable)typeof(Enumerable).GetMethod(nameof(Enumerable.Cast)).MakeGenericMethod(type).Invoke(null, new object[] { source });
        }

        public static IEnumerable<T> Distinct<T>(this IEnumerable<T> source, Func<T, T, bool> equals, Func<T, int> hashCode = null)
        {
            return source.Distinct(new DelegateComparer<T>(equals, hashCode ?? (item => 0)));
        }

        private class DelegateComparer<T> : IEqualityComparer<T>
        {
            private readonly Func<T, T, bool> _equals;
            private readonly Func<T, int> _hashCode;

            public DelegateComparer(Func<T, T, bool> equals, Func<T, int> hashCode)
            {
                _equals = equals;
                _hashCode = hashCode;
            }

            public bool Equals(T x, T y) => _equals(x, y);

            public int GetHashCode(T obj) => _hashCode(obj);
        }
    }
}
