// Stand-in for EntityFramework.Batch.IBatchRunner of the customised EntityFramework.Extended: writes the batch
// statements in one database's dialect.
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using EntityFramework.Extensions;
using EntityFramework.Mapping;

namespace EntityFramework.Batch
{
    public interface IBatchRunner
    {
        QuerySet GetInsertQuerySet(EntityMap entityMap);

        QuerySet GetUpdateQuerySet(EntityMap entityMap);

        QuerySet GetUpdateQuerySet<TEntity>(EntityMap entityMap, ObjectQuery<TEntity> query, List<PropertyChange> propertyChanges) where TEntity : class;

        QuerySet GetDeleteQuerySet<TEntity>(EntityMap entityMap, ObjectQuery<TEntity> query) where TEntity : class;
    }
}
