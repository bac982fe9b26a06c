// Stand-in for the maker's Garvovex.Sense.Communication.Security.ICertSetup: the service certificates and their
// bindings to the listening ports.
namespace Garvovex.Sense.Communication.Security
{
    public interface ICertSetup
    {
        /// <summary>Binds the service certificate to the port unless one is bound already.</summary>
        void InstallSSLIfNotPresent(int port);
    }
}
