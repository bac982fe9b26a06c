/*
 * Keeps one shared instance per type and ID in a two-level map, an outer dictionary keyed by type
 * holding inner dictionaries from Guid to object. The item and nullable-ID overloads pass their ID
 * to the Guid overload, and return null when there is no ID.
 */
using System;
using System.Collections.Concurrent; 
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain
{
    public class ModelInstanceCache : ConcurrentDictionary<Type, ConcurrentDictionary<Guid, object>>
    {
        public T GetOrAdd<T>(T item, Action<T> addAction)
            where T : class, IPersistableObject, ICopyable<T>, new()
        {
            return GetOrAdd<T>(item?.ID, addAction);
        }

        public T GetOrAdd<T>(Guid? id, Action<T> addAction)
            where T : class, IPersistableObject, ICopyable<T>, new()
        {
            if (id.HasValue == true)
            { 
                return GetOrAdd(id.Value, addAction);
            }

            return null;
        }

        public T GetOrAdd<T>(Guid id, Action<T> addAction)
            where T : class, IPersistableObject, ICopyable<T>, new()
        {
            T addedItem = null; 
            // Under concurrent calls the factory may run more than once for the same key, but only
            // one created object is stored; addedItem records the object this call built.
            var result = (T)base.GetOrAdd(typeof(T), _ => 
                new ConcurrentDictionary<Guid, object>()).GetOrAdd(id, _ =>
                    {
                        var item = new T
                            {
                                ID = id
                            };

                        addedItem = item;
                        return item;
                    });

            // addAction runs only when the object this call created is the one actually stored, so
            // an existing entry or a lost race skips it.
            if (addedItem != null
                && ReferenceEquals(result, addedItem) == true)
            {
                addAction(result);
            }

            return result;
        }
    }
}
