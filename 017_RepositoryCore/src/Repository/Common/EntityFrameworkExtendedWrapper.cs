/*
 * Caches Entity Framework Extended entity maps and insert and update query sets for each entity
 * type, building each one from the given context's object query. The insert and update query sets
 * are built from the cached map. The caches belong to the wrapper instance and are keyed only by
 * type, so once a value is stored for a type, later calls return it whichever context they pass.
 */
using System;
using System.Collections.Concurrent;
using EntityFramework.Extensions;
using EntityFramework.Mapping;
using Repository.Core.Repository.Database.Common;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Repository.Common
{
    public class EntityFrameworkExtendedWrapper : IEntityFrameworkExtendedWrapper
    {
        /// <summary>
        /// Keyed by entity type and concurrent, so one wrapper can be shared across threads while
        /// GetOrAdd keeps a single stored value per type.
        /// </summary>
        private readonly ConcurrentDictionary<Type, EntityMap> _entityMaps = new ConcurrentDictionary<Type, EntityMap>();
        private readonly ConcurrentDictionary<Type, QuerySet> _insertQuerySets = new ConcurrentDictionary<Type, QuerySet>();
        private readonly ConcurrentDictionary<Type, QuerySet> _updateQuerySets = new ConcurrentDictionary<Type, QuerySet>();

        public EntityMap GetMap<T>(IDatabaseContext context)
            where T : class, IPersistableObject
        {
            return _entityMaps.GetOrAdd(typeof(T), context.GetDbSet<T>().ToObjectQuery().GetContext<T>().GetMap<T>());
        }

        public QuerySet GetInsertQuerySet<T>(IDatabaseContext context)
            where T : class, IPersistableObject
        {
            return _insertQuerySets.GetOrAdd(typeof(T), context.GetDbSet<T>().ToObjectQuery().GetContext<T>().GetInsertQuerySet(GetMap<T>(context)));
        }

        public QuerySet GetUpdateQuerySet<T>(IDatabaseContext context)
            where T : class, IPersistableObject
        {
            return _updateQuerySets.GetOrAdd(typeof(T), context.GetDbSet<T>().ToObjectQuery().GetContext<T>().GetUpdateQuerySet(GetMap<T>(context)));
        }
    }
}
