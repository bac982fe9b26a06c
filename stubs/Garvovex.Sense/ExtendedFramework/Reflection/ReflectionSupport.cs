// Stand-in for the maker's Garvovex.Sense.ExtendedFramework.Reflection.ReflectionSupport: member names from expressions.
using System;
using System.Linq.Expressions;

namespace Garvovex.Sense.ExtendedFramework.Reflection
{
    public static class ReflectionSupport
    {
        /// <summary>Name of the member an expression such as () => x.Name reads; boxing conversions are looked through.</summary>
        public static string GetMemberName<T>(Expression<Func<T>> expression)
        {
            var body = expression.Body;
            while (body is UnaryExpression unary && (unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked))
            {
                body = unary.Operand;
            }
            if (body is MemberExpression member)
            {
                return member.Member.Name;
            }
            if (body is MethodCallExpression call)
            {
                return call.Method.Name;
            }
            throw new ArgumentException("Expression does not read a member: " + expression, nameof(expression));
        }
    }
}
