// Stand-in for the maker's Garvovex.Sense.ExtendedFramework.Reflection.ReflectionSupport: member names from expressions.
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Garvovex.Sense.ExtendedFramework.Reflection
{
    public static class ReflectionSupport
    {
        /// <summary>Name of the member an expression such as () => x.Name reads; boxing conversions are looked through.</summary>
        public static string GetMemberName<T>(Expression<Func<T>> expression)
        {
            return GetLambdaMemberName(expression);
        }

        /// <summary>Name of the member a selector such as x => x.Name reads.</summary>
        public static string GetMemberName<T, TResult>(this Expression<Func<T, TResult>> expression)
        {
            return GetLambdaMemberName(expression);
        }

        private static string GetLambdaMemberName(LambdaExpression expression)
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

        /// <summary>Public instance properties of a type; for an interface, those of the interfaces it extends as well.</summary>
        public static PropertyInfo[] GetProperties(Type type)
        {
            if (!type.IsInterface)
            {
                return type.GetProperties();
            }
            return new[] { type }.Concat(type.GetInterfaces()).SelectMany(t => t.GetProperties()).ToArray();
        }

        /// <summary>The named property of a type; for an interface, searched in the interfaces it extends as well.</summary>
        public static PropertyInfo GetProperty(Type type, string name)
        {
            return type.GetProperty(name) ?? GetProperties(type).FirstOrDefault(p => p.Name == name);
        }

        /// <summary>As GetProperty(type, name), with the binding flags given (IgnoreCase compares names without case).</summary>
        public static PropertyInfo GetProperty(Type type, string name, BindingFlags bindingAttr)
        {
            var comparison = (bindingAttr & BindingFlags.IgnoreCase) != 0 ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return type.GetProperty(name, bindingAttr) ?? GetProperties(type).FirstOrDefault(p => string.Equals(p.Name, name, comparison));
        }
    }
}
