// Stand-in for the maker's Garvovex.Sense.Common.Ioc.DisposeLock: a thread-safe once-only dispose flag.
using System.Threading;

namespace Garvovex.Sense.Common.Ioc
{
    public sealed class DisposeLock
    {
        private int _disposed;

        /// <summary>True when already disposed; otherwise marks it disposed and returns false, so exactly one caller
        /// gets false.</summary>
        public bool Disposed => Interlocked.Exchange(ref _disposed, 1) != 0;

        /// <summary>Whether it is disposed, without marking it.</summary>
        public bool PeekDisposed => Volatile.Read(ref _disposed) != 0;
    }
}
