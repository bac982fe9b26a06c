/*
 * Builds, once at construction, a table of how to get from an object of one registered model class
 * to related objects of another. For each ordered pair, a source property holding a single dest or
 * a collection of dest becomes a compiled accessor. Failing that, a single dest property pointing
 * back to source is recorded as a filter string for querying the dest repository. Find tries the
 * accessor, then the filter, and otherwise returns an empty sequence. Both maps are only read
 * after the constructor.
 */
namespace Repository.Core.Repository.Lookup
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;

    using Expressions;

    using Domain;
    using Domain.Model.Interfaces;
    using Domain.Repository.Common;

    using Garvovex.Sense.ExtendedFramework;

#pragma warning disable SA1600 // Elements should be documented
    internal class CollectorFuncCache : ICollectorFuncCache
    {
        /// <summary>
        /// Keyed by (source, dest); each function returns the related objects read directly from a
        /// source property.
        /// </summary>
        private readonly Dictionary<Tuple<Type, Type>, Func<IRepositoryObject, IEnumerable<IRepositoryObject>>> _cache;

        /// <summary>
        /// Keyed by (source, dest); holds a filter such as owner.id eq {id} for a dest property
        /// named Owner of type source.
        /// </summary>
        private readonly Dictionary<Tuple<Type, Type>, string> _cacheReverseLookupFilter;

        private readonly IExpressionBuilder _expressionBuilder;

        public CollectorFuncCache(IExpressionBuilder expressionBuilder)
        {
            _expressionBuilder = expressionBuilder;
            _cache = new Dictionary<Tuple<Type, Type>, Func<IRepositoryObject, IEnumerable<IRepositoryObject>>>();
            _cacheReverseLookupFilter = new Dictionary<Tuple<Type, Type>, string>();

            var allTypes = ModelRegistry.ModelClasses.ToArray();

            foreach (var source in allTypes)
            {
                foreach (var dest in allTypes)
                {
                    var linkCreated = false;

                    // SingleOrDefault throws InvalidOperationException when source has more than
                    // one property of type dest.
                    var singleRefProperty = source
                        .GetProperties()
                        .SingleOrDefault(f => f.PropertyType == dest);

                    if (singleRefProperty != null)
                    {
                        var parameter = Expression.Parameter(typeof(IRepositoryObject));

                        // Compiles p => ((source)p).Property, so calling it with an object that
                        // isn't a source throws InvalidCastException.
                        var func = Expression.Lambda<Func<IRepositoryObject, IRepositoryObject>>(
                            Expression.Property(
                                Expression.Convert(parameter, source),
                                singleRefProperty),
                            parameter).Compile();

                        _cache.Add(
                            new Tuple<Type, Type>(source, dest),
                            f =>
                            {
                                var r = func(f);
                                // A null reference yields an empty sequence, otherwise a
                                // one-element array.
                                return r == null ? Enumerable.Empty<IRepositoryObject>() : new[] { r };
                            });
                        linkCreated = true;
                    }

                    var multipleRefProperty = source
                        .GetProperties()
                        .SingleOrDefault(f => typeof(IEnumerable<>).MakeGenericType(dest).IsAssignableFrom(f.PropertyType));

                    if (multipleRefProperty != null)
                    {
                        var parameter = Expression.Parameter(typeof(IRepositoryObject));

                        var func = Expression.Lambda<Func<IRepositoryObject, IEnumerable<IRepositoryObject>>>(
                            Expression.Property(
                                Expression.Convert(parameter, source),
                                multipleRefProperty),
                            parameter).Compile();

                        // If source also had a single dest property, this key already exists and
                        // Dictionary.Add throws ArgumentException.
                        _cache.Add(
                            new Tuple<Type, Type>(source, dest),
                            f =>
                            {
                                var r = func(f);
                                return r ?? Enumerable.Empty<IRepositoryObject>();
                            });
                        linkCreated = true;
                    }

                    // The reverse filter is recorded only when source has no direct link to dest.
                    if (!linkCreated)
                    {
                        var reverseLookupProperty = dest
                            .GetProperties()
                            .SingleOrDefault(f => f.PropertyType == source);

                        if (reverseLookupProperty != null)
                        {
                            _cacheReverseLookupFilter.Add(
                                new Tuple<Type, Type>(source, dest),
                                (reverseLookupProperty.Name.ToLowerInvariant() + ".id") + " eq {id}");
                        }

                        var missingReverseLookupProperty = dest
                            .GetProperties()
                            .SingleOrDefault(f => typeof(IEnumerable<>).MakeGenericType(source).IsAssignableFrom(f.PropertyType));

                        // A collection on dest referring to source, with no link from source to
                        // dest, makes construction fail.
                        if (missingReverseLookupProperty != null)
                        {
                            throw new NotSupportedException("Multiple relationship missing reverse lookup property. " + dest.Name + "." + missingReverseLookupProperty.Name);
                        }
                    }
                }
            }
        }

        public IEnumerable<IRepositoryObject> Find(IRepositoryObject t, Type sourceType, Type soughtType, IModelRepository soughtRepository)
        {
            if (this._cache.TryGetValue(new Tuple<Type, Type>(sourceType, soughtType), out var func))
            {
                return func(t);
            }

            if (this._cacheReverseLookupFilter.TryGetValue(new Tuple<Type, Type>(sourceType, soughtType), out var filter))
            {
                // The {id} placeholder is replaced with the source's ID string; soughtRepository
                // must be non-null here, which Collector ensures through
                // ShouldGetFromReverseLookup.
                filter = filter.Replace("{id}", t.ID.ToString());
                var expr = this._expressionBuilder.FromFilter(soughtType, filter, CaseComparator.Lower);
                // GetAll is bound at runtime on the repository's actual type with the built
                // expression.
                return ((dynamic)soughtRepository).GetAll(expr);
            }

            return Enumerable.Empty<IRepositoryObject>();
        }

        public bool ShouldGetFromReverseLookup(Type sourceType, Type soughtType)
        {
            // True only for pairs that have a reverse filter, which also means they have no direct
            // accessor.
            return this._cacheReverseLookupFilter.ContainsKey(new Tuple<Type, Type>(sourceType, soughtType));
        }
    }
#pragma warning restore SA1600 // Elements should be documented
}
