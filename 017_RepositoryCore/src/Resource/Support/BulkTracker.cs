/*
 * Keeps a thread-safe list of ids that have a bulk operation in progress, so other code can ask
 * whether an id is busy before acting on it. Lookups share a reader lock, while adds and removes
 * take the writer lock. Dispose releases the lock, and no other member should be called after
 * that.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Repository.Core.Resource.Support
{
    public class BulkTracker : IDisposable, IBulkTracker
    {
        /// <summary>
        /// A list, not a set, so adding the same id twice stores it twice.
        /// </summary>
        private readonly List<Guid> _ongoingOperations;
        private readonly ReaderWriterLockSlim _lock;
        private bool _disposed;

        public BulkTracker()
        {
            _ongoingOperations = new List<Guid>();
            _lock = new ReaderWriterLockSlim();
        }

        public bool HasOngoingBulkOperations(Guid id)
        {
            _lock.EnterReadLock();

            try
            {
                return _ongoingOperations.Contains(id);
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }

        public void AddBulkOperation(Guid id)
        {
            _lock.EnterWriteLock();

            try
            {
                _ongoingOperations.Add(id);
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        public void RemoveBulkOperation(Guid id)
        {
            _lock.EnterWriteLock();

            try
            {
                // Removes only one occurrence, so an id added twice still reports as ongoing until
                // it is removed twice. Removing an unknown id does nothing.
                _ongoingOperations.Remove(id);
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                _lock.Dispose();
            }

            _disposed = true;
        }
    }
}
