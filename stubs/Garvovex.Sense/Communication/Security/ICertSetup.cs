// Stand-in for the maker's Garvovex.Sense.Communication.Security.ICertSetup: the service certificates and their
// bindings to the listening ports.
namespace Garvovex.Sense.Communication.Security
{
    public interface ICertSetup
    {
        /// <summary>The service whose certificates are set up.</summary>
        StartupService StartupService { get; set; }

        /// <summary>Binds the service certificate to the port unless one is bound already.</summary>
        void InstallSSLIfNotPresent(int port);

        CertContainer RootContainer { get; }

        CertContainer ServiceContainer { get; }

        CertContainer ClientContainer { get; }

        CertContainer ServiceClusterContainer { get; }

        bool AreCertsCorrectlyInstalled(bool validateServiceCluster);

        void InstallExternalSSLIfNotPresent(int port, Certificates.IDotNetCert cert);

        void UninstallSSL(int port);

        Certificates.IDotNetCert GetSslBrowserCert(string thumbprint = null);
    }
}
