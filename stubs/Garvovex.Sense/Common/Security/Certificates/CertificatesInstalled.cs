// Stand-in for the maker's Garvovex.Sense.Common.Security.Certificates.ICertificatesInstalled: the signal other
// services of the node wait for until the node's certificates are installed.
using System;
using System.Threading;

namespace Garvovex.Sense.Common.Security.Certificates
{
    public interface ICertificatesInstalled
    {
        void Reset();

        void Signal();

        bool Wait(TimeSpan timeout);
    }

    public class CertificatesInstalled : ICertificatesInstalled, IDisposable
    {
        private readonly ManualResetEvent _installed = new ManualResetEvent(false);

        public void Reset() => _installed.Reset();

        public void Signal() => _installed.Set();

        public bool Wait(TimeSpan timeout) => _installed.WaitOne(timeout);

        public void Dispose() => _installed.Dispose();
    }
}
