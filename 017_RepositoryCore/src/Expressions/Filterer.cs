using Garvovex.Sense.ExtendedFramework.Extensions;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Linq.Expressions;
using System;

namespace Repository.Core.Expressions
{
    /// <summary>
    /// Implements server side filtering with type tagging. 
    /// The filter expression should be a Expression built on top of ExpressionBuilder
    /// </summary>
    public static class Filterer
    {
        /// <summary>
        /// Utility function to easily extend this filter for other enumerables
        /// </summary>
        public static IEnumerable<T> Filter<T>(IEnumerable<T> enumerable, Expression expression)
        {
            // A null filter returns the input unchanged.
            if (expression == null)
            {
                return enumerable;
            }

            LambdaExpression lambda;
            if (expression is LambdaExpression)
            {
                lambda = (LambdaExpression)expression;
            }
            else
            {
                // A non-lambda expression is wrapped into a lambda with a parameter of type T.
                lambda = ExpressionBuilder.ToLambda<T>(expression);
            }

            // innerType always equals T here, so both casts are skipped and the sequence is
            // filtered directly.
            Type innerType = typeof(T);
            IEnumerable cast = innerType == typeof(T) ? enumerable : (IEnumerable)enumerable.Cast(innerType);
            cast = cast.Where(lambda);
            return innerType == typeof(T) ? (IEnumerable<T>)cast : (IEnumerable<T>)cast.Cast(typeof(T));
        }
    }
}
