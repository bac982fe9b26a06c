/*
 * Orders a sequence by a sort expression given as a string.
 */
using System.Linq.Expressions;
using System.Collections.Generic;

namespace Repository.Core.Expressions
{
    public interface ISorter
    {
        IEnumerable<T> OrderBy<T>(IEnumerable<T> enumerable, string orderByExpr);
    }
}
