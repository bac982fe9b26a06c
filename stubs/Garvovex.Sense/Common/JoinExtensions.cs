// Stand-in for the maker's full outer join extension of Garvovex.Sense.Common: pairs two sequences by key.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garvovex.Sense.Common
{
    /// <summary>One row of a full outer join: Left or Right is the default value when only the other side has the key.</summary>
    public class JoinPair<TLeft, TRight>
    {
        public JoinPair(TLeft left, bool inLeft, TRight right, bool inRight)
        {
            Left = left;
            Right = right;
            OnlyInLeft = inLeft && !inRight;
            OnlyInRight = inRight && !inLeft;
        }

        public TLeft Left { get; }
        public TRight Right { get; }
        public bool OnlyInLeft { get; }
        public bool OnlyInRight { get; }
    }

    public static class JoinExtensions
    {
        public static IEnumerable<JoinPair<T, T>> FullOuterJoin<T, TKey>(this IEnumerable<T> left, IEnumerable<T> right, Func<T, TKey> keySelector, IEqualityComparer<TKey> comparer = null)
        {
            return left.FullOuterJoin(right, keySelector, keySelector, comparer);
        }

        /// <summary>Left items in their order (each with every right item of its key), then the right items whose key no left item has.</summary>
        public static IEnumerable<JoinPair<TLeft, TRight>> FullOuterJoin<TLeft, TRight, TKey>(this IEnumerable<TLeft> left, IEnumerable<TRight> right, Func<TLeft, TKey> leftKeySelector, Func<TRight, TKey> rightKeySelector, IEqualityComparer<TKey> comparer = null)
        {
            comparer = comparer ?? EqualityComparer<TKey>.Default;
            var leftList = left.ToList();
            var rightLookup = right.ToLookup(rightKeySelector, comparer);
            var leftKeys = new HashSet<TKey>(leftList.Select(leftKeySelector), comparer);
            var result = new List<JoinPair<TLeft, TRight>>();
            foreach (var l in leftList)
            {
                var matches = rightLookup[leftKeySelector(l)].ToList();
                if (matches.Count == 0)
                {
                    result.Add(new JoinPair<TLeft, TRight>(l, true, default(TRight), false));
                }
                result.AddRange(matches.Select(r => new JoinPair<TLeft, TRight>(l, true, r, true)));
            }
            result.AddRange(rightLookup.Where(g => !leftKeys.Contains(g.Key)).SelectMany(g => g).Select(r => new JoinPair<TLeft, TRight>(default(TLeft), false, r, true)));
            return result;
        }
    }
}
