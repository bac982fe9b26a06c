/*
 * Inclusive integer range value type. The int extension "to" builds one, as in 2.to(5), and
 * ModifyRange replaces each list element inside a range with a function's result. Empty is (-1,
 * -1), which IsValid rejects.
 */
using System;
using System.Collections.Generic;

namespace Repository.Core.Util
{
    public struct Range
    {
        public int Start;
        public int End;

        public static Range Empty
        {
            get
            {
                return new Range()
                {
                    Start = -1,
                    End = -1,
                };
            }
        }

        public bool IsValid
        {
            // Both ends are inclusive, so 3.to(3) is a valid one-element range; Start must be
            // non-negative and not past End.
            get { return Start >= 0 && End >= Start; }
        }

        public bool Equals(Range other)
        {
            return Start == other.Start && End == other.End;
        }

        public static bool operator ==(Range a, Range b)
        {
            return a.Equals(b);
        }
        public static bool operator !=(Range a, Range b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            return obj is Range && Equals((Range)obj);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply wrap on overflow instead of throwing inside a checked
            // context.
            unchecked
            {
                return (Start * 397) ^ End;
            }
        }
    }

    public static class RangeExtensions
    {
        public static Range to(this int start, int end)
        {
            return new Range()
            {
                Start = start,
                End = end
            };
        }

        /// <summary>
        /// Checks validity first, then that End is a valid index, and replaces elements in place.
        /// On a 4-item list, 1.to(3) maps items 1, 2 and 3, while 1.to(4) throws.
        /// </summary>
        public static void ModifyRange<T>(this IList<T> items, Range range, Func<T, T> func)
        {
            if (!range.IsValid)
            {
                throw new ArgumentException("Invalid range", "range");
            }
            if (range.End > (items.Count - 1))
            {
                throw new ArgumentException("Range out of bounds", "range");
            }
            for (var i = range.Start; i <= range.End; ++i)
            {
                items[i] = func(items[i]);
            }
        }
    }
}
