/*
 * Reads custom property values safely. It also uses reflection to get the closed
 * Enumerable.FirstOrDefault method over custom property values with a predicate, for code that
 * builds calls to it at run time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Repository.Domain.Model;


namespace Repository.Core.Util
{
    public static class CustomPropertyValueExtensions
    {
        public static string GetValueFromCustomProperty(CustomPropertyValue customPropertyValue)
        {
            // A missing value yields an empty string instead of null.
            return customPropertyValue == null ? string.Empty : customPropertyValue.Value;
        }

        public static MethodInfo GenericListOfCustomPropertyValueFirstOrDefaultMethod()
        {
            var sourceType = typeof(IEnumerable<>).MakeGenericType(typeof(CustomPropertyValue));
            var elementType = typeof(CustomPropertyValue);
            var predicateType = typeof(Func<,>).MakeGenericType(elementType, typeof(bool));

            // Requests
            // Enumerable.FirstOrDefault<CustomPropertyValue>(IEnumerable<CustomPropertyValue>,
            // Func<CustomPropertyValue, bool>).
            return (MethodInfo)GetGenericMethod(typeof(Enumerable), "FirstOrDefault", new[] { elementType },
                new[] { sourceType, predicateType }, BindingFlags.Static);
        }

        private static MethodBase GetGenericMethod(Type type, string name, Type[] typeArgs, Type[] argTypes,
            BindingFlags flags)
        {
            int typeArity = typeArgs.Length;
            // Closes every method with this name and matching generic arity over typeArgs; the
            // default binder then picks the one whose parameters fit argTypes.
            var candidates = type.GetMethods()
                .Where(m => m.Name == name)
                .Where(m => m.GetGenericArguments().Length == typeArity)
                .Select(m => m.MakeGenericMethod(typeArgs));

            return Type.DefaultBinder.SelectMethod(flags, candidates.ToArray(), argTypes, null);
        }
    }
}
