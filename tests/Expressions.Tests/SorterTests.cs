/*
 * Checks Sorter.OrderBy on a small list of streams: a comma-separated sort string with per-key
 * direction, and an unknown property name.
 */
using System.Collections.Generic;
using System.Linq;
using Repository.Core.Expressions;
using Repository.Domain.Model;
using Xunit;

namespace Expressions.Tests
{
    public class SorterTests
    {
        private static List<Stream> Streams() => new List<Stream>
        {
            new Stream { Name = "b", ModifiedByUserName = "x" },
            new Stream { Name = "a", ModifiedByUserName = "y" },
            new Stream { Name = "c", ModifiedByUserName = "x" },
        };

        [Fact]
        public void OrderBy_sorts_by_the_first_key_and_breaks_ties_by_the_next()
        {
            var sorted = new Sorter(new ExpressionBuilder(null)).OrderBy(Streams(), "modifiedByUserName, name desc");

            // modifiedByUserName ascending puts the "x" streams (b, c) ahead of "y" (a); name desc
            // then orders c before b, giving c, b, a.
            Assert.Equal(new[] { "c", "b", "a" }, sorted.Select(s => s.Name));
        }

        [Fact]
        public void OrderBy_with_an_unknown_property_fails()
        {
            // ToList enumerates the result, so the exception is caught whether it is raised by the
            // call or during enumeration.
            Assert.Throws<Repository.Core.Exceptions.InvalidExpressionException>(() => new Sorter(new ExpressionBuilder(null)).OrderBy(Streams(), "nosuchproperty").ToList());
        }
    }
}
