/*
 * Holds one in-memory set per entity type, created on first request and then shared by every later
 * caller asking for that type.
 */
using System;
using System.Collections.Concurrent;

using Repository.Core.Repository.Common;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Repository.InMemory
{
    public class DataStorage
    {
        private readonly ConcurrentDictionary<Type, IInMemoryDbSet> _dataStorage = new ConcurrentDictionary<Type, IInMemoryDbSet>();

        public InMemoryDbSet<T> GetDbSet<T>() where T : class, IPersistableObject
        {
            return (InMemoryDbSet<T>)_dataStorage.GetOrAdd(typeof(T), new InMemoryDbSet<T>());
        }
    }
}
