// Stand-in for the maker's Garvovex.Sense.Common.Ioc.Attributes.SafeContainer<T>: a value that is only reached
// through delegates run under a reader/writer lock.
using System;
using System.Threading;

namespace Garvovex.Sense.Common.Ioc.Attributes
{
    public sealed class SafeContainer<T> : IDisposable
    {
        private readonly T _value;
        private readonly ReaderWriterLockSlim _lock;

        public SafeContainer(T value) : this(value, LockRecursionPolicy.NoRecursion)
        {
        }

        public SafeContainer(T value, LockRecursionPolicy recursionPolicy)
        {
            _value = value;
            _lock = new ReaderWriterLockSlim(recursionPolicy);
        }

        /// <summary>Runs op under the read lock.</summary>
        public TResult ReadOp<TResult>(Func<T, TResult> op)
        {
            _lock.EnterReadLock();
            try
            {
                return op(_value);
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }

        /// <summary>Runs op under the write lock.</summary>
        public void WriteOp(Action<T> op)
        {
            ReadWriteOp(value =>
            {
                op(value);
                return true;
            });
        }

        /// <summary>Runs op under the write lock and returns its result.</summary>
        public TResult ReadWriteOp<TResult>(Func<T, TResult> op)
        {
            _lock.EnterWriteLock();
            try
            {
                return op(_value);
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        /// <summary>Disposes the lock, and the value when it is disposable.</summary>
        public void Dispose()
        {
            (_value as IDisposable)?.Dispose();
            _lock.Dispose();
        }
    }
}
