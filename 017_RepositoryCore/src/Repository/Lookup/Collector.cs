/*
 * Finds the repository objects of a sought model type that are related to a given source object,
 * handing the actual lookup to ICollectorFuncCache. The cache decides whether a type pair is
 * resolved through a property of the source or through a reverse-lookup query. Only in the reverse
 * case is the sought type's model repository fetched and passed on; otherwise null is passed. Each
 * lookup runs inside a DisableSecurity scope. The generic subclass offers typed variants taking
 * the source by type and ID, by generic type, or as an object, and casts results to T.
 */
namespace Repository.Core.Repository.Lookup
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
 

    using global::Repository.Core.Expressions;
    using global::Repository.Core.Security;
    using global::Repository.Core.Util;

    using Domain.Model.Interfaces;
    using Domain.Repository.Common;
    using Domain.Validation;

    using Garvovex.Sense.ExtendedFramework;

    internal class Collector : ICollector
    {
        protected readonly ICollectorFuncCache _collectorFuncCache;

        protected readonly IRepositoryFactoryFacade _repositoryFactory;
        protected readonly IPrivileges _privileges;

        public Collector(IRepositoryFactoryFacade repositoryFactory, ICollectorFuncCache collectorFuncCache, IPrivileges privileges)
        {
            _repositoryFactory = repositoryFactory;
            _collectorFuncCache = collectorFuncCache;
            _privileges = privileges;
        }

        public IEnumerable<IRepositoryObject> Find(Type modelType, IRepositoryObject item)
        {
            var itemType = item.GetType();
            DebugUtil.Assert(itemType.FullName != null, "itemType.FullName != null");

            // A type whose full name contains DynamicProxies is replaced by its base type, so the
            // type pair matches the model classes the cache was built from.
            if (itemType.FullName.Contains("DynamicProxies"))
            {
                itemType = itemType.BaseType;
            }

            var repository = this.GetRelatedModelRepository(itemType, modelType);
            using (_privileges.DisableSecurity())
            {
                return _collectorFuncCache.Find(item, itemType, modelType, repository);
            }
        }

        /// <summary>
        /// Same lookup as Find, with the repository check made for the same source and sought
        /// pair.
        /// </summary>
        public IEnumerable<IRepositoryObject> FindReverse(Type modelType, IRepositoryObject sourceItem)
        {
            var itemType = sourceItem.GetType();
            DebugUtil.Assert(itemType.FullName != null, "itemType.FullName != null");

            if (itemType.FullName.Contains("DynamicProxies"))
            {
                itemType = itemType.BaseType;
            }

            var repository = this.GetRelatedModelRepository(itemType, modelType);
            using (_privileges.DisableSecurity())
            {
                return _collectorFuncCache.Find(sourceItem, itemType, modelType, repository);
            }
        }

        /// <summary>
        /// Returns null unless the pair is resolved by reverse lookup, since only that path queries
        /// the sought repository.
        /// </summary>
        private IModelRepository GetRelatedModelRepository(Type sourceType, Type soughtType)
        {
            if (!this._collectorFuncCache.ShouldGetFromReverseLookup(sourceType, soughtType))
            {
                return null;
            }

            return this._repositoryFactory.GetModelRepository(soughtType);
        }
    }

    internal class Collector<T> : Collector, ICollector<T>
        where T : class, IValidatable<T>, IRepositoryObject
    {
        public Collector(IRepositoryFactoryFacade repositoryFactory, ICollectorFuncCache collectorFuncCache, IPrivileges privileges)
            : base(repositoryFactory, collectorFuncCache, privileges)
        {
        }

        public IEnumerable<T> Find(Type type, Guid objectID)
        {
            // The source object is loaded through a dynamic Get call on the repository for the
            // given type, outside the DisableSecurity scope.
            var sourceObject = (IRepositoryObject)((dynamic)this._repositoryFactory.GetModelRepository(type)).Get(objectID);
            var soughtModelRepository = this._collectorFuncCache.ShouldGetFromReverseLookup(type, typeof(T)) ? this._repositoryFactory.GetModelRepository<T>() : null;
            using (this._privileges.DisableSecurity())
            {
                return this._collectorFuncCache.Find(sourceObject, type, typeof(T), soughtModelRepository).Cast<T>();
            }
        }

        public IEnumerable<T> Find<TSource>(Guid objectId) where TSource : class, IValidatable<TSource>, IRepositoryObject
        {
            // Loads the source by ID, then delegates to the object overload, which opens its own
            // DisableSecurity scope.
            var sourceObject = this._repositoryFactory.GetModelRepository<TSource>().Get(objectId);
            using (_privileges.DisableSecurity())
            {
                return this.Find(sourceObject);
            }
        }

        public IEnumerable<T> Find<TSource>(TSource sourceObject) where TSource : IValidatable<TSource>, IRepositoryObject
        {
            // The pair key uses the compile-time TSource, not the object's runtime type, so no
            // proxy unwrapping is done here.
            var soughtModelRepository = this._collectorFuncCache.ShouldGetFromReverseLookup(typeof(TSource), typeof(T)) ? this._repositoryFactory.GetModelRepository<T>() : null;
            using (this._privileges.DisableSecurity())
            {
                return this._collectorFuncCache.Find(sourceObject, typeof(TSource), typeof(T), soughtModelRepository).Cast<T>();
            }
        }

        public IEnumerable<T> FindBySourceObject(Type type, IRepositoryObject sourceObject)
        {
            // The caller supplies the source type, which forms the cache key together with T.
            var soughtModelRepository = this._collectorFuncCache.ShouldGetFromReverseLookup(type, typeof(T)) ? this._repositoryFactory.GetModelRepository(typeof(T)) : null;
            using (this._privileges.DisableSecurity())
            {
                return this._collectorFuncCache.Find(sourceObject, type, typeof(T), soughtModelRepository).Cast<T>();
            }
        }
    }
}
