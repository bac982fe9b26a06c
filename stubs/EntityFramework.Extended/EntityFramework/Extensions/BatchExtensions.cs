// Stand-in for the batch extensions of the customised EntityFramework.Extended: entity maps and the query sets for
// inserting, updating and deleting many rows, made by the IBatchRunner registered with the Locator.
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Linq;
using EntityFramework.Batch;
using EntityFramework.Mapping;

namespace EntityFramework.Extensions
{
    public static class BatchExtensions
    {
        /// <summary>The map of an entity type; null without a context (a type outside the model).</summary>
        public static EntityMap GetMap<TEntity>(this ObjectContext context) where TEntity : class =>
            context == null ? null : MappingResolver.GetEntityMap(typeof(TEntity), context);

        /// <summary>Statements that insert an item and its relationship rows, with values taken from the item.</summary>
        public static QuerySet GetInsertQuerySet(this ObjectContext context, EntityMap entityMap) =>
            Locator.Current.Resolve<IBatchRunner>().GetInsertQuerySet(entityMap);

        /// <summary>Statements that update an item by key and bring its relationship rows in line, with values taken from the item.</summary>
        public static QuerySet GetUpdateQuerySet(this ObjectContext context, EntityMap entityMap) =>
            Locator.Current.Resolve<IBatchRunner>().GetUpdateQuerySet(entityMap);

        /// <summary>One statement that sets the given properties on every row the query selects.</summary>
        public static QuerySet GetUpdateQuerySet<TEntity>(this IQueryable<TEntity> source, List<PropertyChange> propertyChanges) where TEntity : class
        {
            var query = source.ToObjectQuery();
            return Locator.Current.Resolve<IBatchRunner>().GetUpdateQuerySet(query.Context.GetMap<TEntity>(), query, propertyChanges);
        }

        /// <summary>One statement that deletes every row the query selects.</summary>
        public static QuerySet GetDeleteQuerySet<TEntity>(this IQueryable<TEntity> source) where TEntity : class
        {
            var query = source.ToObjectQuery();
            return Locator.Current.Resolve<IBatchRunner>().GetDeleteQuerySet(query.Context.GetMap<TEntity>(), query);
        }
    }
}
