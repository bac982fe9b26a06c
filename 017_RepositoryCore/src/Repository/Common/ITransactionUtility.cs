/*
 * Declares a transaction API. IsInTransaction and CurrentTransactionType report state, and RunIn
 * methods run actions under normal, synchronization, server-node-registration or separate
 * transactions, with optional TransactionFlags. Find and Queue methods repeat ITransaction's
 * lookups and queueing with narrower parameters, and post-commit actions are registered by key.
 */
using System;
using System.Linq.Expressions;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Model.Synchronization;

namespace Repository.Core.Repository.Common
{
    public interface ITransactionUtility
    {
        bool IsInTransaction { get; }

        TransactionType CurrentTransactionType { get; }

        void RunInTransaction(params Action[] actions);
        /// <summary>
        /// Each RunIn variant has one overload that adds a TransactionFlags argument and one
        /// without it.
        /// </summary>
        void RunInTransaction(TransactionFlags flags, params Action[] actions);
        void RunInSynchronizationTransaction(TransactionObject transactionObject, Action action);
        void RunInSynchronizationTransaction(TransactionObject transactionObject, TransactionFlags flags, Action action);
        void RunInServerNodeRegistrationTransaction(Action action);
        void RunInServerNodeRegistrationTransaction(TransactionFlags flags, Action action);
        void RunInSeparateTransaction(params Action[] actions);
        /// <summary>
        /// Unlike its flagless sibling, this Action[] is not params, so callers build the array
        /// themselves, e.g. RunInSeparateTransaction(flags, new[] { a, b }).
        /// </summary>
        void RunInSeparateTransaction(TransactionFlags flags, Action[] actions);

        IPersistableObject FindItemByType(Type type, Guid id);
        TransactionItemState GetItemState<T>(Guid id) where T : class, IPersistableObject;
        T FindItem<T>(Guid id) where T : class, IPersistableObject;
        /// <summary>
        /// predicate defaults to null, so FindItems&lt;T&gt;() compiles with no arguments.
        /// </summary>
        System.Collections.Generic.IEnumerable<T> FindItems<T>(Expression<Func<T, bool>> predicate = null) where T : class, IPersistableObject;
        System.Collections.Generic.IEnumerable<T> FindItemsByMany<T, TKey>(Expression<Func<T, TKey>> propertySelector, System.Collections.Generic.IEnumerable<TKey> keys) where T : class, IPersistableObject;

        /// <summary>
        /// QueueAddManyRaw is an extra batch add. None of the adds here expose ITransaction's
        /// ignoreInsertItemModifier parameter.
        /// </summary>
        bool QueueAddManyRaw<T>(System.Collections.Generic.IEnumerable<T> items, bool ignoreRefs = false) where T : class, IPersistableObject, ICopyable<T>;
        bool QueueAdd<T>(T item, bool ignoreRefs = false) where T : class, IPersistableObject, ICopyable<T>;
        bool QueueAddMany<T>(System.Collections.Generic.IEnumerable<T> items, bool ignoreRefs = false) where T : class, IPersistableObject, ICopyable<T>;
        void QueueUpdate<T>(T item, T persistedItem) where T : class, IPersistableObject, ICopyable<T>;
        void QueueUpdateMany<T>(System.Collections.Generic.IEnumerable<PersistableObjectPair<T>> itemPairs) where T : class, IPersistableObject, ICopyable<T>;
        /// <summary>
        /// cleanRef defaults to false here, whereas ITransaction requires it.
        /// </summary>
        void QueueUpdateMany<T>(System.Collections.Generic.IEnumerable<T> items, System.Collections.Generic.List<EntityFramework.Extensions.PropertyChange> propertyChanges, bool cleanRef = false) where T : class, IPersistableObject, ICopyable<T>;
        void QueueDelete<T>(T item) where T : class, IPersistableObject, ICopyable<T>;
        void QueueDelete<T>(Guid id) where T : class, IPersistableObject, ICopyable<T>;

        void QueueDeleteMany<T>(System.Collections.Generic.IEnumerable<T> items)
            where T : class, IPersistableObject, ICopyable<T>;

        void QueueDeleteMany<T>(Expression<Func<T, bool>> expression)
            where T : class, IPersistableObject, ICopyable<T>;

        void QueueFileSystemRequests(System.Collections.Generic.IEnumerable<FileSystemRequest> requests);
        /// <summary>
        /// An array argument binds to this params overload by identity conversion, while a List
        /// binds to the IEnumerable form.
        /// </summary>
        void QueueFileSystemRequests(params FileSystemRequest[] requests);

        void RegisterPostCommitAction(string actionKey, Action action);
    }
}
