// Stand-in for EntityFramework.Extensions.ObjectQueryExtensions of EntityFramework.Extended: reaches the ObjectQuery
// and ObjectContext behind a DbContext query (none for a set of an entity type outside the context's model).
using System;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Reflection;

namespace EntityFramework.Extensions
{
    public static class ObjectQueryExtensions
    {
        public static ObjectQuery<TEntity> ToObjectQuery<TEntity>(this IQueryable<TEntity> query) where TEntity : class
        {
            if (query is ObjectQuery<TEntity> objectQuery)
            {
                return objectQuery;
            }

            // A DbSet or DbQuery keeps its ObjectQuery on its internal query.
            var internalQuery = query.GetType().GetProperty("InternalQuery", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(query);
            try
            {
                return internalQuery?.GetType().GetProperty("ObjectQuery", BindingFlags.Public | BindingFlags.Instance)?.GetValue(internalQuery) as ObjectQuery<TEntity>
                       ?? throw new ArgumentException("The query is not an Entity Framework query.", nameof(query));
            }
            catch (TargetInvocationException e) when (e.InnerException is InvalidOperationException)
            {
                return null;
            }
        }

        public static ObjectContext GetContext(this ObjectQuery query) => query?.Context;

        public static ObjectContext GetContext<TEntity>(this ObjectQuery<TEntity> query) where TEntity : class => query?.Context;
    }
}
