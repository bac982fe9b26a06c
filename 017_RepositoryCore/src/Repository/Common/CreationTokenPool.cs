/*
 * Serializes creation work per ID: each ID gets a token holding an auto-reset event, AcquireToken
 * blocks until no other transaction holds that ID's token, and ReleaseToken hands it back. Tokens
 * sit lazily in a concurrent dictionary. A count of callers still inside AcquireToken, changed
 * under a lock shared with Clean, stops the timer-driven Clean from removing a token someone is
 * waiting on. Every 30 seconds Clean drops tokens released more than 30 seconds ago, pushes their
 * events onto a stack for reuse, and force-releases tokens held longer than 30 minutes. Disposing
 * stops the timer and disposes the created tokens' events and the pooled ones.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;

namespace Repository.Core.Repository.Common
{
    internal class CreationTokenPool : ICreationTokenPool, IDisposable
    {
        /// <summary>
        /// The Lazy wrapper means a token, and the event it takes from the pool, is only built when
        /// Value is first read, which happens under _sync in AcquireToken.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, Lazy<CreationToken>> _tokens;
        private readonly ConcurrentStack<AutoResetEvent> _waiters;
        private readonly IQSLog _logger;
        private readonly Timer _timer;
        private readonly object _sync = new object();
        private bool _disposed;

        public CreationTokenPool(IQSLogManager logManager)
        {
            _tokens = new ConcurrentDictionary<Guid, Lazy<CreationToken>>();
            _waiters = new ConcurrentStack<AutoResetEvent>();
            _logger = logManager.GetLogger(Facility.QIX, GetType());
            // First run after 30 seconds, then every 30 seconds, on a thread-pool thread that runs
            // alongside callers.
            _timer = new Timer(_ => Clean(), null, _cleanInterval, _cleanInterval);
            _disposed = false;
        }

        private static readonly TimeSpan _cleanInterval = TimeSpan.FromSeconds(30);
        private static readonly TimeSpan _acquireTimeout = TimeSpan.FromMinutes(30);
        /// <summary>
        /// A released token stays in the dictionary for one clean interval, so a quick re-acquire
        /// of the same ID reuses it.
        /// </summary>
        private static readonly TimeSpan _releaseTimeout = _cleanInterval;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed || !disposing)
            {
                return;
            }

            _disposed = true;
            _timer.Dispose();
            // Tokens whose Lazy was never read have no event, and reading Value here would create
            // one and pop a pooled event.
            foreach (var item in _tokens.Values.Where(x => x.IsValueCreated).Select(x => x.Value))
            {
                item.Dispose();
            }

            foreach (var waiter in _waiters)
            {
                waiter.Dispose();
            }
        }

        /// <summary>
        /// Returns true when the token was free or already held by this transaction, and false when
        /// the call had to block until another transaction released it; it has no timeout of its
        /// own and relies on Clean's forced release after 30 minutes.
        /// </summary>
        public bool AcquireToken(Guid id, Guid transactionID)
        {
            if (id == Guid.Empty)
            {
                throw new ArgumentException("ID cannot be empty", nameof(id));
            }

            if (transactionID == Guid.Empty)
            {
                throw new ArgumentException("Transaction ID cannot be empty", nameof(transactionID));
            }

            Lazy<CreationToken> item;
            // The lookup and the Pending increment share the lock with Clean, so a token cannot be
            // removed and its event recycled between them.
            lock (_sync)
            {
                item = _tokens.GetOrAdd(id, x => new Lazy<CreationToken>(() => new CreationToken(x, ObtainWaiter())));
                item.Value.Pending++;
            }

            // Blocking happens outside the lock, so waits on one ID do not hold up other IDs,
            // releases or Clean.
            try
            {
                return item.Value.Acquire(transactionID);
            }
            finally
            {
                // Decrementing in finally means an exception while waiting cannot leave Pending
                // raised, which would stop Clean from ever removing the token.
                lock (_sync)
                {
                    item.Value.Pending--;
                }
            }
        }

        public void ReleaseToken(Guid id, Guid transactionID)
        {
            if (id == Guid.Empty)
            {
                throw new ArgumentException("ID cannot be empty", nameof(id));
            }

            if (transactionID == Guid.Empty)
            {
                throw new ArgumentException("Transaction ID cannot be empty", nameof(transactionID));
            }

            // Unknown IDs, such as one already removed by Clean, are ignored and no token is
            // created.
            if (!_tokens.TryGetValue(id, out var item))
            {
                return;
            }

            try
            {
                item.Value.Release(transactionID);
            }
            catch (CreationTokenReleaseException)
            {
                // A mismatched transaction is only logged, and the token stays with its owner.
                _logger.ErrorFormat("Attempt to release creation token for {0} was made for a different transaction then for which it was acquired", id);
            }
        }

        private AutoResetEvent ObtainWaiter()
        {
            if (_waiters.TryPop(out var item))
            {
                return item;
            }

            // New events start signaled, so the first non-blocking WaitOne on a fresh token
            // succeeds at once.
            return new AutoResetEvent(true);
        }

        private void ReturnWaiter(AutoResetEvent waiter)
        {
            _waiters.Push(waiter);
        }

        private void Clean()
        {
            var now = DateTime.UtcNow;
            var acquireTimeout = now - _acquireTimeout;
            var releaseTimeout = now - _releaseTimeout;
            foreach (var id in _tokens.Keys)
            {
                lock (_sync)
                {
                    if (_tokens.TryGetValue(id, out var item))
                    {
                        // ReleaseTime is MaxValue while the token is held or has never been
                        // released, so only released, idle tokens qualify: one released 31 seconds
                        // ago with Pending 0 is removed, while one released 10 seconds ago stays.
                        if (item.Value.Pending == 0 && item.Value.ReleaseTime < releaseTimeout && _tokens.TryRemove(id, out item))
                        {
                            ReturnWaiter(item.Value.Waiter);
                        }
                        else if (item.Value.AcquireTime < acquireTimeout)
                        {
                            item.Value.ForceRelease();
                        }
                    }
                }
            }
        }

        private sealed class CreationToken : IDisposable
        {
            public CreationToken(Guid id, AutoResetEvent waiter)
            {
                _disposed = false;
                ID = id;
                TransactionID = Guid.Empty;
                Waiter = waiter;
                AcquireTime = DateTime.MaxValue;
                ReleaseTime = DateTime.MaxValue;
            }

            private Guid ID { get; set; }
            private Guid TransactionID { get; set; }
            private bool _disposed;

            public AutoResetEvent Waiter { get; private set; }
            /// <summary>
            /// Counts callers currently inside AcquireToken; it is read and written only under the
            /// pool's lock.
            /// </summary>
            public int Pending { get; set; }
            public DateTime AcquireTime { get; private set; }
            public DateTime ReleaseTime { get; private set; }

            public bool Acquire(Guid transactionID)
            {
                // Re-acquiring within the owning transaction passes straight through, without
                // touching the event or the times.
                if (transactionID == TransactionID)
                {
                    return true;
                }

                // Trying without blocking first lets the result show whether waiting was needed.
                var acquired = Waiter.WaitOne(0);
                if (!acquired)
                {
                    Waiter.WaitOne();
                }

                TransactionID = transactionID;
                AcquireTime = DateTime.UtcNow;
                ReleaseTime = DateTime.MaxValue;
                return acquired;
            }

            public void Release(Guid transactionID)
            {
                // An empty TransactionID means the token was already released or force-released,
                // so a late release does nothing.
                if (TransactionID == Guid.Empty)
                {
                    return;
                }

                if (transactionID != TransactionID)
                {
                    throw new CreationTokenReleaseException();
                }

                ForceRelease();
            }

            /// <summary>
            /// Clean also calls this for stale holders; Set on the auto-reset event lets a single
            /// blocked Acquire through, and that caller then takes ownership.
            /// </summary>
            public void ForceRelease()
            {
                TransactionID = Guid.Empty;
                ReleaseTime = DateTime.UtcNow;
                Waiter.Set();
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            private void Dispose(bool disposing)
            {
                if (_disposed || !disposing)
                {
                    return;
                }

                _disposed = true;
                Waiter.Dispose();
            }
        }
    }
}
