using System;
using System.Linq.Expressions;
using System.Collections.Concurrent;
using System.Reflection;
using System.Linq;

using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model.Extensions
{
    /// <summary>
    /// The class wraps otherwise <see cref="Reflection.MethodInfo"/> factory method(s) and cache
    /// for persistable objects being returned by their <see cref="IPersistableObject"/> object
    /// like <see cref="Stream"/> 
    /// </summary>
    public static class PersistableObjectExtensions
    {
        /// <summary>
        /// These parameter expressions are shared by every compiled delegate, which works because
        /// each lambda declares the same parameter objects it uses.
        /// </summary>
        private readonly static ParameterExpression _persistableObjectParameter = Expression.Parameter(typeof(IPersistableObject));
        /// <summary>
        /// Index 0 is includeStandardProperties; index 1 is includeRefsAndChildren in the two-flag
        /// overload.
        /// </summary>
        private readonly static ParameterExpression[] _boolParameters = new[] { Expression.Parameter(typeof(bool)), Expression.Parameter(typeof(bool)) };
        /// <summary>
        /// Index 0 is refDepth and index 1 is childDepth.
        /// </summary>
        private readonly static ParameterExpression[] _intParameters = new[] { Expression.Parameter(typeof(int)), Expression.Parameter(typeof(int)) };

        // Cache for two parameters GetScalarCopy methods
        private readonly static ConcurrentDictionary<Type, Func<IPersistableObject, bool, bool, IPersistableObject>> _getScalarCopyTwoParamsFuncCache = new ConcurrentDictionary<Type, Func<IPersistableObject, bool, bool, IPersistableObject>>();

        // Cache for three parameters GetScalarCopy methods
        private readonly static ConcurrentDictionary<Type, Func<IPersistableObject, bool, int, int, IPersistableObject>> _getScalarCopyThreeParamsFuncCache = new ConcurrentDictionary<Type, Func<IPersistableObject, bool, int, int, IPersistableObject>>();

        /// <summary>
        /// Returns copy of the input persistable object based on the input
        /// specified type, and whether the copy should include its standard
        /// properties and copies of its parents as objects and children as
        /// objects collections
        /// </summary>
        /// <param name="entity">
        /// The input persistable object type being cast to a persistable object
        /// type to quickly call Expression.Call with Func delegateredirection
        /// and cached.
        /// </param>
        /// <param name="entityType">
        /// The input <see cref="Type"/> of the persistable entity
        /// e.g. typeof(<see cref="AppObject"/>)
        /// </param>
        /// <param name="includeStandardProperties">
        /// Boolean indicates to include standard properties of
        /// <see cref="AppObject"/>, default is false
        /// </param>
        /// <param name="includeRefsAndChildren">
        /// Boolean indicates if copies of parents as objects and
        /// children as objects collections being included in the given
        /// copy, default is false
        /// </param>
        /// <returns>
        /// A copy of the persistable object based of the specified type
        /// and query options
        /// </returns>
        public static IPersistableObject GetScalarCopy(this IPersistableObject entity,
            Type entityType,
            bool includeStandardProperties = false,
            bool includeRefsAndChildren = false) =>
            // Note: Extension method param (entity [the 'this' param]) will be automatically
            // cast to IPersistableObject but we need to specify the right object type to invoke
            // our overload GetScalarCopy(bool includeStandardProperties, bool includeRefsAndChildren)
            _getScalarCopyTwoParamsFuncCache.GetOrAdd(entityType, type =>
            {
                // The target type must declare a public GetScalarCopy(bool, bool). Otherwise
                // methodInfo is null and Expression.Call throws on the first call for that type.
                var methodInfo = type.GetMethod("GetScalarCopy",
                    new[] { typeof(bool), typeof(bool) });

                // The cast fails at invocation time when entity is not actually an instance of
                // entityType.
                var convert = Expression.Convert(_persistableObjectParameter, type);
                var call = Expression.Call(
                    convert,
                    methodInfo,
                    _boolParameters[0],  // includeStandardProperties
                    _boolParameters[1]); // includeRefsAndChildren

                // The compiled delegate is cached per entityType. Reflection and compilation
                // therefore run once per type, although concurrent first calls may compile more
                // than once.
                var expr = Expression.Lambda<Func<IPersistableObject, bool, bool, IPersistableObject>>(
                    call,
                    _persistableObjectParameter,
                    _boolParameters[0],
                    _boolParameters[1]);

                // The key is entityType, not entity.GetType(), so passing a base type calls the
                // method resolved on that base type.
                return expr.Compile();
            }).Invoke(entity, includeStandardProperties, includeRefsAndChildren);

        /// <summary>
        /// Returns copy of the input persistable object based on the input
        /// specified type, and whether the copy should include its standard
        /// properties and copies of its parents as objects and children as
        /// objects collections and how deep peers are cached.
        /// </summary>
        /// <param name="entity">
        /// The input persistable object type being cast to a persistable object
        /// type to quickly call Expression.Call with Func delegate redirection
        /// and cached.
        /// </param>
        /// <param name="entityType">
        /// The input <see cref="Type"/> of the persistable entity
        /// e.g. typeof(<see cref="AppObject"/>)
        /// </param>
        /// <param name="includeStandardProperties">
        /// Boolean indicates to include standard properties of <see cref="AppObject"/>
        /// </param>
        /// <param name="refDepth">
        /// The number of levels it will dive into parents as objects searching for
        /// references to be copied with the current instance, the number ranges
        /// from -1 to Int.MaxValue. The value of -1 means infinity and the performance
        /// of copying is subject to the number of peers depending on the data.
        /// </param>
        /// <param name="childDepth">
        /// The number of levels it will dive into children as objects collections for each
        /// parent as object being copied with the current instance, the number ranges
        /// from -1 to Int.MaxValue. The value of -1 means infinity and the performance
        /// of copying is subject to the number of peers depending on the data.
        /// </param>
        /// <returns>
        /// A copy of the persistable object based of the specified type
        /// and query options
        /// </returns>
        public static IPersistableObject GetScalarCopy(this IPersistableObject entity,
            Type entityType,
            bool includeStandardProperties,
            int refDepth,
            int childDepth) =>
            _getScalarCopyThreeParamsFuncCache.GetOrAdd(entityType, type =>
            {
                // The target type must declare a public GetScalarCopy(bool, int, int); refDepth
                // and childDepth of -1 mean unlimited depth.
                var methodInfo = type.GetMethod("GetScalarCopy",
                    new[] { typeof(bool), typeof(int), typeof(int) });

                var convert = Expression.Convert(_persistableObjectParameter, type);
                // This cache is separate from the two-flag cache, so one type can hold a compiled
                // delegate in each.
                var call = Expression.Call(
                    convert,
                    methodInfo,
                    _boolParameters[0], // includeStandardProperties
                    _intParameters[0],  // refDepth
                    _intParameters[1]); // childDepth

                var expr = Expression.Lambda<Func<IPersistableObject, bool, int, int, IPersistableObject>>(
                    call,
                    _persistableObjectParameter,
                    _boolParameters[0],
                    _intParameters[0],
                    _intParameters[1]);

                return expr.Compile();
            }).Invoke(entity, includeStandardProperties, refDepth, childDepth);
    }
}
