using System;
using System.Linq.Expressions;

namespace Repository.Core.Expressions
{
    /// <summary>
    /// The extension form in which callers use ExpressionBuilder.ToLambda: a filter expression
    /// turned into a lambda over the model type.
    /// </summary>
    public static class ExpressionExtensions
    {
        public static LambdaExpression ToLambda<T>(this Expression expression)
        {
            return ExpressionBuilder.ToLambda<T>(expression);
        }

        public static LambdaExpression ToLambda(this Expression expression, Type parameterType)
        {
            return ExpressionBuilder.ToLambda(parameterType, expression);
        }
    }
}
