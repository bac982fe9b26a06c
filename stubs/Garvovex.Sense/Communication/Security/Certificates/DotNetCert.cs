// Stand-in for the maker's certificate wrappers (Garvovex.Sense.Communication.Security.Certificates): a .NET
// X.509 certificate with its thumbprint; an owned one was created for this node and holds its private key.
using System.Security.Cryptography.X509Certificates;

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
    }
}
