// Stand-in for the maker's Garvovex.Sense.ExtendedFramework.Extensions filter and sort helpers over an untyped
// sequence: Where/Select/OrderBy/ThenBy with a lambda built at run time (its parameter type is the element type).
using System;
using System.Collections;
using System.Linq;
using System.Linq.Expressions;

namespace Garvovex.Sense.ExtendedFramework.Extensions
{
    public static class LambdaSequenceExtensions
    {
        public static IEnumerable Where(this IEnumerable source, LambdaExpression predicate) => Apply(nameof(Enumerable.Where), source, predicate, false);

        public static IEnumerable Select(this IEnumerable source, LambdaExpression selector) => Apply(nameof(Enumerable.Select), source, selector, true);

        public static IEnumerable OrderBy(this IEnumerable source, LambdaExpression keySelector) => Apply(nameof(Enumerable.OrderBy), source, keySelector, true);

        public static IEnumerable OrderByDescending(this IEnumerable source, LambdaExpression keySelector) => Apply(nameof(Enumerable.OrderByDescending), source, keySelector, true);

        /// <summary>A further sort key; the source must come from OrderBy/OrderByDescending.</summary>
        public static IEnumerable ThenBy(this IEnumerable source, LambdaExpression keySelector) => Apply(nameof(Enumerable.ThenBy), source, keySelector, true);

        public static IEnumerable ThenByDescending(this IEnumerable source, LambdaExpression keySelector) => Apply(nameof(Enumerable.ThenByDescending), source, keySelector, true);

        private static IEnumerable Apply(string methodName, IEnumerable source, LambdaExpression lambda, bool withKey)
        {
            var elementType = lambda.Parameters[0].Type;
            var typeArguments = withKey ? new[] { elementType, lambda.ReturnType } : new[] { elementType };
            var method = typeof(Enumerable).GetMethods()
                .Single(m => m.Name == methodName && m.GetParameters().Length == 2 &&
                             m.GetGenericArguments().Length == typeArguments.Length &&
                             m.GetParameters()[1].ParameterType.GetGenericArguments().Length == 2)
                .MakeGenericMethod(typeArguments);
            return (IEnumerable)method.Invoke(null, new object[] { source, lambda.Compile() });
        }
    }
}
