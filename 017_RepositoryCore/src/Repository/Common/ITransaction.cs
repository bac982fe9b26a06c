/*
 * Declares a transaction with an ID, a TransactionType, an IsOutOfGenerations flag, and Begin,
 * Commit and Rollback. Queue methods record adds, updates and deletes of persistable entities
 * singly, in batches, by ID or by predicate, plus file-system requests. Lookups return persistable
 * objects, or a TransactionItemState, by ID, type or predicate.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq.Expressions;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Repository.Common
{
    public interface ITransaction
    {
        bool IsOutOfGenerations { get; }
        Guid ID { get; }
        TransactionType Type { get; }

        void Set(TransactionFlags flags);

        void Begin();

        void Commit();

        void Rollback();

        /// <summary>
        /// QueueAdd and QueueAddMany return bool, and their ignoreRefs and ignoreInsertItemModifier
        /// parameters both default to false.
        /// </summary>
        bool QueueAdd<T>(T item, bool ignoreRefs = false, bool ignoreInsertItemModifier = false)
            where T : class, IPersistableObject, ICopyable<T>;

        bool QueueAddMany<T>(IEnumerable<T> items, bool ignoreRefs = false, bool ignoreInsertItemModifier = false)
            where T : class, IPersistableObject, ICopyable<T>;

        /// <summary>
        /// Updates take the new item together with its persisted counterpart, singly or as
        /// PersistableObjectPair values.
        /// </summary>
        void QueueUpdate<T>(T item, T persistedItem)
            where T : class, IPersistableObject, ICopyable<T>;

        void QueueUpdateMany<T>(IEnumerable<PersistableObjectPair<T>> itemPairs)
            where T : class, IPersistableObject, ICopyable<T>;

        /// <summary>
        /// This batch form takes items plus an explicit list of property changes and a cleanRef
        /// switch that has no default.
        /// </summary>
        void QueueUpdateMany<T>(IEnumerable<T> items, List<EntityFramework.Extensions.PropertyChange> propertyChanges, bool cleanRef)
            where T : class, IPersistableObject, ICopyable<T>;

        void QueueDelete<T>(T item)
            where T : class, IPersistableObject, ICopyable<T>;

        void QueueDelete<T>(Guid id)
            where T : class, IPersistableObject, ICopyable<T>;

        void QueueDeleteMany<T>(IEnumerable<T> items)
            where T : class, IPersistableObject, ICopyable<T>;

        void QueueDeleteMany<T>(Expression<Func<T, bool>> expression)
            where T : class, IPersistableObject, ICopyable<T>;

        void QueueFileSystemRequests(IEnumerable<FileSystemRequest> requests);

        TransactionItemState GetItemState<T>(Guid id) where T : class, IPersistableObject;

        /// <summary>
        /// Non-generic lookup for callers holding only a runtime Type.
        /// </summary>
        IPersistableObject FindItemByType(Type type, Guid id);
        T FindItem<T>(Guid id) where T : class, IPersistableObject;
        IEnumerable<T> FindItems<T>(Expression<Func<T, bool>> predicate) where T : class, IPersistableObject;
        IEnumerable<T> FindItemsByMany<T, TKey>(Expression<Func<T, TKey>> propertySelector, IEnumerable<TKey> keys) where T : class, IPersistableObject;

        /// <summary>
        /// Post-commit actions are registered under a string key.
        /// </summary>
        void RegisterPostCommitAction(string actionKey, Action action);
    }
}
