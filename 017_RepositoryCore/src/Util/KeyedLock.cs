/*
 * Per-key lock built on a dictionary of Mutex objects, one per key, created on first use and kept
 * for the object's lifetime. Lock blocks until the key's mutex is acquired. Release must then be
 * called from the same thread, because a Mutex belongs to the thread that acquired it.
 */
using System.Collections.Concurrent;
using System.Threading;
using System.Diagnostics.CodeAnalysis;

namespace Repository.Core.Util
{
    abstract class KeyedLock<TKey>
    {
        private readonly ConcurrentDictionary<TKey, Mutex> _userLocks = new ConcurrentDictionary<TKey, Mutex>();

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        public void Lock(TKey key)
        {
            Mutex newLock = null;
            Mutex userLock = null;
            try
            {
                newLock = new Mutex();
                // GetOrAdd may return a mutex that another thread stored first; the mutex created
                // on this call is disposed in the finally block whenever it was not the one
                // stored.
                userLock = _userLocks.GetOrAdd(key, newLock);
                userLock.WaitOne();
            }
            finally
            {
                if (newLock != userLock)
                {
                    newLock.Dispose();
                }
            }
        }

        /// <summary>
        /// Does nothing for a key that was never locked.
        /// </summary>
        public void Release(TKey key)
        {
            Mutex userLock;
            if (_userLocks.TryGetValue(key, out userLock))
            {
                userLock.ReleaseMutex();
            }
        }

        /// <summary>
        /// The finalizer disposes every mutex still held in the dictionary.
        /// </summary>
        ~KeyedLock()
        {
            foreach (var userLock in _userLocks.Values)
            {
                userLock.Dispose();
            }
        }
    }
}
