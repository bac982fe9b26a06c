/*
 * Cache contract for persistable objects keyed by Guid: fetch one by id with a runtime Type or a
 * generic type, fetch many by an id list, add, update and delete, and ask whether a type's cache
 * is initialized. Generic members also require ICopyable<T>.
 */
using System;
using System.Collections.Generic;

namespace Repository.Domain.Model.Interfaces
{
    public interface ICachedEntity
    {
        IPersistableObject Get(Guid id, Type type);
        T Get<T>(Guid id) where T : class, IPersistableObject, ICopyable<T>;
        List<T> Get<T>(IList<Guid> ids) where T : class, IPersistableObject, ICopyable<T>;
        void Add<T>(T item) where T : class, IPersistableObject, ICopyable<T>;
        void Delete<T>(Guid ID) where T : class, IPersistableObject, ICopyable<T>;
        void Update<T>(T item) where T : class, IPersistableObject, ICopyable<T>;
        bool IsInitialized<T>();
    }
}
