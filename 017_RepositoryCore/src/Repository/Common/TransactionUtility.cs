/*
 * Runs groups of actions inside transactions held on a shared ITransactionStack. It commits when
 * every action succeeds, and on any exception it rolls back, logs, then rethrows or wraps the
 * exception. The public Run overloads only fill in defaults (flags None, and type Normal,
 * Synchronization or ServerNodeRegistration) and funnel into one private runner. The Find and
 * Queue methods forward to the stack's current transaction, so they belong inside an action that
 * is running in one of these transactions. Post-commit actions are registered only when a
 * transaction is current.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using EntityFramework.Extensions;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Model.Synchronization;
using Repository.Localization;

namespace Repository.Core.Repository.Common
{
    internal class TransactionUtility : ITransactionUtility
    {
        private readonly ITransactionStack _transactionStack;
        private readonly IQSLog _log;

        public TransactionUtility(ITransactionStack transactionStack, IQSLogManager logManager)
        {
            _transactionStack = transactionStack;
            _log = logManager.GetLogger(Facility.RepositoryCore, this.GetType());
        }

        public bool IsInTransaction
        {
            get
            {
                return _transactionStack.HasCurrentTransaction();
            }
        }


        /// <summary>
        /// Reports None instead of asking the stack for a transaction when none is current.
        /// </summary>
        public TransactionType CurrentTransactionType
        {
            get
            {
                if (!_transactionStack.HasCurrentTransaction())
                    return TransactionType.None;

                return _transactionStack.GetCurrentTransaction().Type;
            }
        }

        public void RunInTransaction(params Action[] actions)
        {
            RunInTransaction(TransactionFlags.None, actions);
        }

        public void RunInTransaction(TransactionFlags flags, params Action[] actions)
        {
            RunInTransaction(TransactionType.Normal, null, flags, actions);
        }

        public void RunInSynchronizationTransaction(TransactionObject transactionObject, Action action)
        {
            RunInSynchronizationTransaction(transactionObject, TransactionFlags.None, action);
        }

        public void RunInSynchronizationTransaction(TransactionObject transactionObject, TransactionFlags flags, Action action)
        {
            RunInTransaction(TransactionType.Synchronization, transactionObject, flags, action);
        }


        public void RunInServerNodeRegistrationTransaction(Action action)
        {
            RunInServerNodeRegistrationTransaction(TransactionFlags.None, action);
        }


        public void RunInServerNodeRegistrationTransaction(TransactionFlags flags, Action action)
        {
            RunInTransaction(TransactionType.ServerNodeRegistration, null, flags, action);
        }

        public void RunInSeparateTransaction(Action[] actions)
        {
            RunInSeparateTransaction(TransactionFlags.None, actions);
        }

        /// <summary>
        /// Obtains the transaction through the stack's Add rather than GetOrAdd, then hands it
        /// straight to the shared runner.
        /// </summary>
        public void RunInSeparateTransaction(TransactionFlags flags, Action[] actions)
        {
            RunInTransaction(_transactionStack.Add(TransactionType.Normal, null, flags), actions);
        }

        private void RunInTransaction(TransactionType type, TransactionObject transactionObject, TransactionFlags flags, params Action[] actions)
        {
            // The type, transaction object and flags are passed to GetOrAdd, and whatever
            // transaction it returns is the one that gets begun, committed or rolled back.
            var transaction = _transactionStack.GetOrAdd(type, transactionObject, flags);

            RunInTransaction(transaction, actions);
        }

        /// <summary>
        /// Actions run in array order. If one throws, the rest are skipped and Commit is never
        /// reached, so a failure in Commit itself is also handled by the catch clauses below.
        /// </summary>
        private void RunInTransaction(ITransaction transaction, IEnumerable<Action> actions)
        {
            try
            {
                transaction.Begin();

                foreach (var action in actions)
                {
                    action();
                }

                _transactionStack.Commit(transaction);
            }
            catch (BackendException ex) when (!(ex is TransactionException || ex is UnsupportedRepositoryOperationException))
            {
                _transactionStack.Rollback(transaction);
                _log.Error("Error when committing", ex);
                throw;
            }
            catch (TransactionException ex)
            {
                // Every clause rolls back the same transaction object it began before logging, so
                // rollback also runs when the log call itself fails.
                _transactionStack.Rollback(transaction);
                _log.Error("Error when committing", ex);
                // Wraps the error in a PersistenceFailedException with a localized generic message
                // and keeps the original as the inner exception.
                throw new PersistenceFailedException(() => QRS.repository_core_repository_common_transaction_operation_failed, ex);
            }
            catch (UnsupportedRepositoryOperationException ex)
            {
                _transactionStack.Rollback(transaction);
                _log.Error("Error when committing", ex);
                // This wrapper reuses the original message text but passes no inner exception.
                throw new PersistenceFailedException(() => ex.Message);
            }
            catch (Exception ex)
            {
                _transactionStack.Rollback(transaction);
                _log.Error("Error when committing", ex);

                // Any other exception triggers a debug assertion carrying its message, then is
                // rethrown unchanged.
                Garvovex.Sense.ExtendedFramework.DebugUtil.Assert(false, string.Format(CultureInfo.InvariantCulture, "[RunInTransaction] Exception: {0}", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// This and the other Find methods query the current transaction's item set and are not
        /// guarded by HasCurrentTransaction.
        /// </summary>
        public IPersistableObject FindItemByType(Type type, Guid id)
        {
            return _transactionStack.GetCurrentTransaction().FindItemByType(type, id);
        }

        public TransactionItemState GetItemState<T>(Guid id)
            where T : class, IPersistableObject
        {
            return _transactionStack.GetCurrentTransaction().GetItemState<T>(id);
        }

        public T FindItem<T>(Guid id)
            where T : class, IPersistableObject
        {
            return _transactionStack.GetCurrentTransaction().FindItem<T>(id);
        }

        public IEnumerable<T> FindItems<T>(Expression<Func<T, bool>> predicate = null)
            where T : class, IPersistableObject
        {
            return _transactionStack.GetCurrentTransaction().FindItems<T>(predicate);
        }

        public IEnumerable<T> FindItemsByMany<T, TKey>(Expression<Func<T, TKey>> propertySelector, IEnumerable<TKey> keys)
            where T : class, IPersistableObject
        {
            return _transactionStack.GetCurrentTransaction().FindItemsByMany(propertySelector, keys);
        }

        /// <summary>
        /// Differs from QueueAdd only by passing true as the third argument to the transaction's
        /// QueueAdd. The return value is whatever the transaction reports.
        /// </summary>
        public bool QueueAddRaw<T>(T item, bool ignoreRefs = false) where T : class, IPersistableObject, ICopyable<T>
        {
            return _transactionStack.GetCurrentTransaction().QueueAdd(item, ignoreRefs, true);
        }

        /// <summary>
        /// Bulk form of QueueAddRaw, passing the same true third argument to QueueAddMany.
        /// </summary>
        public bool QueueAddManyRaw<T>(IEnumerable<T> items, bool ignoreRefs = false) where T : class, IPersistableObject, ICopyable<T>
        {
            return _transactionStack.GetCurrentTransaction().QueueAddMany(items, ignoreRefs, true);
        }



        public bool QueueAdd<T>(T item, bool ignoreRefs = false) where T : class, IPersistableObject, ICopyable<T>
        {
            return _transactionStack.GetCurrentTransaction().QueueAdd(item, ignoreRefs);
        }

        public bool QueueAddMany<T>(IEnumerable<T> items, bool ignoreRefs = false) where T : class, IPersistableObject, ICopyable<T>
        {
            return _transactionStack.GetCurrentTransaction().QueueAddMany(items, ignoreRefs);
        }

        /// <summary>
        /// Hands both the new and the persisted version to the transaction, so callers must load
        /// the persisted item first.
        /// </summary>
        public void QueueUpdate<T>(T item, T persistedItem)
            where T : class, IPersistableObject, ICopyable<T>
        {
            _transactionStack.GetCurrentTransaction().QueueUpdate(item, persistedItem);
        }

        public void QueueUpdateMany<T>(IEnumerable<PersistableObjectPair<T>> itemPairs)
            where T : class, IPersistableObject, ICopyable<T>
        {
            _transactionStack.GetCurrentTransaction().QueueUpdateMany(itemPairs);
        }

        /// <summary>
        /// Queues the same list of property changes for every item in the sequence. The cleanRef
        /// flag is passed through unchanged.
        /// </summary>
        public void QueueUpdateMany<T>(IEnumerable<T> items, List<PropertyChange> propertyChanges, bool cleanRef = false)
            where T : class, IPersistableObject, ICopyable<T>
        {
            _transactionStack.GetCurrentTransaction().QueueUpdateMany(items, propertyChanges, cleanRef);
        }

        public void QueueDelete<T>(T item)
            where T : class, IPersistableObject, ICopyable<T>
        {
            _transactionStack.GetCurrentTransaction().QueueDelete(item);
        }

        public void QueueDelete<T>(Guid id)
            where T : class, IPersistableObject, ICopyable<T>
        {
            _transactionStack.GetCurrentTransaction().QueueDelete<T>(id);
        }

        public void QueueDeleteMany<T>(IEnumerable<T> items)
            where T : class, IPersistableObject, ICopyable<T>
        {
            _transactionStack.GetCurrentTransaction().QueueDeleteMany(items);
        }

        /// <summary>
        /// Takes a predicate expression instead of loaded items, so the transaction receives the
        /// filter rather than item instances.
        /// </summary>
        public void QueueDeleteMany<T>(Expression<Func<T, bool>> expression)
            where T : class, IPersistableObject, ICopyable<T>
        {
            _transactionStack.GetCurrentTransaction().QueueDeleteMany(expression);
        }

        /// <summary>
        /// File system requests are queued on the current transaction alongside the object
        /// operations.
        /// </summary>
        public void QueueFileSystemRequests(IEnumerable<FileSystemRequest> requests)
        {
            _transactionStack.GetCurrentTransaction().QueueFileSystemRequests(requests);
        }

        public void QueueFileSystemRequests(params FileSystemRequest[] requests)
        {
            // The cast selects the IEnumerable overload. Without it, an array argument binds to
            // this params overload again and the call recurses.
            QueueFileSystemRequests((IEnumerable<FileSystemRequest>)requests);
        }

        public void RegisterPostCommitAction(string actionKey, Action action)
        {
            // Unlike the Find and Queue methods, this returns quietly without a current
            // transaction, so the action is dropped rather than run.
            if (!_transactionStack.HasCurrentTransaction())
            {
                return;
            }

            // The action key is passed through to the transaction together with the action.
            _transactionStack.GetCurrentTransaction().RegisterPostCommitAction(actionKey, action);
        }
    }
}
