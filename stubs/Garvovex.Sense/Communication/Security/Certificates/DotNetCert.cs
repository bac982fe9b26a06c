// Stand-in for the maker's certificate wrappers (Garvovex.Sense.Communication.Security.Certificates): a .NET
// X.509 certificate with its thumbprint; an owned one was created for this node and holds its private key.
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;

namespace Garvovex.Sense.Communication.Security.Certificates
{
    public interface IDotNetCert
    {
        X509Certificate2 Certificate { get; }

        string Thumbprint { get; }
    }

    public interface IOwnedDotNetCert : IDotNetCert
    {
        bool HasPrivateKey { get; }

        void SetPrivateKeyAccess(SecurityIdentifier sid);
    }

    public class DotNetCert : IOwnedDotNetCert
    {
        public DotNetCert(X509Certificate2 certificate)
        {
            Certificate = certificate;
        }

        public X509Certificate2 Certificate { get; }

        public string Thumbprint => Certificate?.Thumbprint;

        public bool HasPrivateKey => Certificate?.HasPrivateKey ?? false;

        /// <summary>Windows key access lists: here the private key lives in the node's certificate file, which the
        /// service user reads; there is nothing more to grant.</summary>
        public void SetPrivateKeyAccess(SecurityIdentifier sid)
        {
        }
    }
}
