// Stand-in for the maker's Garvovex.Sense.Common.Security thread wrapper: a dedicated background thread (or, made
// without a start routine, just Sleep), behind an interface so it can be substituted.
using System;
using System.Threading;

namespace Garvovex.Sense.Common.Security
{
    public interface IThreadWrapper
    {
        void Start();

        void Abort();

        void Sleep(TimeSpan timeout);
    }

    public class ThreadWrapper : IThreadWrapper
    {
        private readonly Thread _thread;

        public ThreadWrapper()
        {
        }

        public ThreadWrapper(ThreadStart start)
        {
            _thread = new Thread(start) { IsBackground = true };
        }

        public void Start()
        {
            _thread.Start();
        }

        public void Abort()
        {
            _thread.Abort();
        }

        public void Sleep(TimeSpan timeout)
        {
            Thread.Sleep(timeout);
        }
    }
}
