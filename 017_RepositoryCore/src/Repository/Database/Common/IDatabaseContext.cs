/*
 * Wraps a System.Data.Entity context: the Database, typed IDbSet and entry access, SaveChanges
 * returning an int, a settable list of EntityQuerySet batches, and IDisposable.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Repository.Database.Common
{
    public interface IDatabaseContext : IDisposable
    {
        System.Data.Entity.Database Database { get; }

        IDbSet<T> GetDbSet<T>() where T : class, IPersistableObject;
        DbEntityEntry<T> Entry<T>(T item) where T : class;

        int SaveChanges();

        List<EntityQuerySet> BatchExecutionQuerySets { get; set; }
    }
}
