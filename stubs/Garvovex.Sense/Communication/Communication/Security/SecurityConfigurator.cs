// Stand-in for the maker's Garvovex.Sense.Communication.Communication.Security configurator: the certificate a
// service presents on its raw websocket listener. The setting WebSocketCertificatePath (appSettings or environment,
// a .pfx file; WebSocketCertificatePassword for its password) gives it; without it the listener speaks plain ws.
using System.Security.Cryptography.X509Certificates;
using Garvovex.Sense.Common.Communication.Server;

namespace Garvovex.Sense.Communication.Communication.Security
{
    public interface ISecurityConfigurator
    {
        /// <summary>The server certificate for incoming connections from the other services, or null for none.</summary>
        X509Certificate2 ReceiveFromService();
    }

    public class SecurityConfigurator : ISecurityConfigurator
    {
        public const string CertificatePathSetting = "WebSocketCertificatePath";
        public const string CertificatePasswordSetting = "WebSocketCertificatePassword";

        public X509Certificate2 ReceiveFromService()
        {
            var path = ListenerSettings.Get(CertificatePathSetting);
            return string.IsNullOrWhiteSpace(path) ? null : new X509Certificate2(path, ListenerSettings.Get(CertificatePasswordSetting));
        }
    }
}
