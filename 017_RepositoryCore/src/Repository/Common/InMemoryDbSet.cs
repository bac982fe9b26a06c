/*
 * Keeps entities of one type in memory behind Entity Framework's IDbSet interface, keyed by each
 * entity's ID. A dictionary holds the data, and an EnumerableQuery over its live Values collection
 * serves enumeration and LINQ queries, so queries always see the current contents. Add and Attach
 * replace any entry with the same ID, and Reset empties the set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Repository.Domain;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Repository.Common
{
    public interface IInMemoryDbSet
    {
        void Reset();
    }

    public class InMemoryDbSet<T> : IInMemoryDbSet, IDbSet<T> where T : class, IPersistableObject
    {
        private readonly Dictionary<Guid, T> _dataTable;

        private readonly IQueryable<T> _queryable;

        public InMemoryDbSet()
        {
            _dataTable = new Dictionary<Guid, T>();
            // The query wraps the live Values collection rather than a snapshot, so later adds and
            // removes show up without rebuilding it.
            _queryable = new EnumerableQuery<T>(_dataTable.Values);
        }

        public InMemoryDbSet(InMemoryDbSet<T> dbSet)
        {
            // Copies the other set's dictionary, so adding to or removing from either set leaves
            // the other unchanged; the entity objects themselves are shared references.
            _dataTable = new Dictionary<Guid, T>(dbSet._dataTable);
            _queryable = new EnumerableQuery<T>(_dataTable.Values);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _queryable.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public Expression Expression => _queryable.Expression;
        public Type ElementType => _queryable.ElementType;
        public IQueryProvider Provider => _queryable.Provider;

        public T Find(params object[] keyValues)
        {
            // Only a single Guid key is supported; composite or non-Guid keys throw, and an
            // unknown ID returns null.
            if (keyValues.Length != 1 || !(keyValues[0] is Guid))
            {
                throw new NotImplementedException();
            }

            var value = default(T);
            _dataTable.TryGetValue((Guid)keyValues[0], out value);
            return value;
        }

        public T Add(T entity)
        {
            // Removing first turns Add into an upsert, since Dictionary.Add throws on a duplicate
            // ID.
            Remove(entity);
            _dataTable.Add(entity.ID, entity);
            return entity;
        }

        public T Remove(T entity)
        {
            _dataTable.Remove(entity.ID);
            return entity;
        }

        public T Attach(T entity)
        {
            return Add(entity);
        }

        public T Create()
        {
            return Activator.CreateInstance<T>();
        }

        public TDerivedEntity Create<TDerivedEntity>() where TDerivedEntity : class, T
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Each read builds a new collection, so changes made to it never reach the set.
        /// </summary>
        public ObservableCollection<T> Local => new ObservableCollection<T>(_dataTable.Values);

        public void Reset()
        {
            _dataTable.Clear();
        }
    }
}
