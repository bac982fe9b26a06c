/*
 * Manages SSL bindings and URL ACLs for the proxy service's ports in two bootstrap states. At
 * CertificatesInstalled it binds the default ports, read from a freshly constructed
 * ProxyServiceSettings. At SettingsAvailable it removes the default and configured ports, then
 * binds the ports configured in _systemInformation. Uninstall removes the default ports at Init
 * and the configured ports at SettingsAvailable. Each port-list property builds a new list on
 * every access, so configured values are read at the moment of use.
 */
using System.Linq;
using Garvovex.Sense.Common.Configuration;
using Garvovex.Sense.Communication.Security;
using Garvovex.Sense.Communication.Security.Certificates;
using Garvovex.Sense.Logging;
using System;
using System.Collections.Generic;
using System.Reflection;
using Repository.Domain.Model;
using Garvovex.Sense.Common.Security.Privileges;

namespace Repository.Core.Bootstrap
{
    /// <summary>
    ///     Installs project specifics
    ///     Some projects might not use it at all
    /// </summary>
    internal class ProxyBootstrapper : AbstractBootstrapper
    {
        /// <summary>
        /// Supplies the name returned by GetName.
        /// </summary>
        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;
        private readonly ISystemInformation _systemInformation;
        private readonly INodeConfig _nodeConfig;

        public ProxyBootstrapper(
            Func<Command, string, CommandLineExecutor> newCommandLine,
            ICertSetup certSetup, IQSLogManager logManager, ISystemInformation systemInformation, ISystemPrivileges systemPrivileges, INodeConfig nodeConfig)
            : base(newCommandLine, certSetup, logManager, systemPrivileges)
        {
            _systemInformation = systemInformation;
            _nodeConfig = nodeConfig;
        }

        public override string GetName()
        {
            return _declaringType.Name;
        }

        public override void Install(BootstrapState bootstrapState)
        {
            switch (bootstrapState)
            {
                case BootstrapState.CertificatesInstalled:
                    // The REST port uses the one-argument binding overload, while the
                    // authentication port on the next line gets the browser certificate
                    // explicitly.
                    InstallSslBindings(new[] { new ProxyServiceSettings().RestListenPort });
                    InstallSslBindings(new[] { new ProxyServiceSettings().AuthenticationListenPort }, _certSetup.GetSslBrowserCert());
                    // The true/false argument to GetUrlPrefix picks the HTTPS or HTTP prefix for
                    // the same kind of port list.
                    InstallUrlAcls(DefaultHttpsPorts.Select(p => GetUrlPrefix(p, true)));
                    InstallUrlAcls(DefaultHttpPorts.Select(p => GetUrlPrefix(p, false)));
                    break;
                case BootstrapState.SettingsAvailable:
                    // Both default and configured ports are cleared before binding, so only the
                    // configured ports remain bound afterwards; a configured port equal to a
                    // default is removed and then bound again.
                    UninstallSslBindings(DefaultHttpsPorts.Concat(CustomHttpsPorts));
                    UninstallUrlAcls(DefaultHttpsPorts.Concat(CustomHttpsPorts).Select(p => GetUrlPrefix(p, true)));
                    UninstallUrlAcls(DefaultHttpPorts.Concat(CustomHttpPorts).Select(p => GetUrlPrefix(p, false)));
                    // Looks up the browser certificate by the thumbprint stored in the proxy
                    // settings.
                    var sslCert = _certSetup.GetSslBrowserCert(_systemInformation.LocalProxyService.Settings.SslBrowserCertificateThumbprint);
                    // With authentication port redirection disabled, the configured thumbprint is
                    // ignored and the parameterless browser certificate is used instead.
                    InstallSslBindings(new[] { _systemInformation.LocalProxyService.Settings.AuthenticationListenPort  }, _nodeConfig.AppConfig.DisableAuthenticationPortRedirection ? _certSetup.GetSslBrowserCert() : sslCert);
                    InstallSslBindings(new[] { _systemInformation.LocalProxyService.Settings.RestListenPort });
                    InstallUrlAcls(CustomHttpsPorts.Select(p => GetUrlPrefix(p, true)));
                    InstallUrlAcls(CustomHttpPorts.Select(p => GetUrlPrefix(p, false)));
                    break;
            }
        }

        public override void Uninstall(BootstrapState bootstrapState)
        {
            switch (bootstrapState)
            {
                // Init uninstall removes only the default ports; configured ports are removed in
                // the SettingsAvailable case below.
                case BootstrapState.Init:
                    UninstallSslBindings(DefaultHttpsPorts);
                    UninstallUrlAcls(DefaultHttpsPorts.Select(p => GetUrlPrefix(p, true)));
                    UninstallUrlAcls(DefaultHttpPorts.Select(p => GetUrlPrefix(p, false)));
                    break;
                case BootstrapState.SettingsAvailable:
                    UninstallSslBindings(CustomHttpsPorts);
                    UninstallUrlAcls(CustomHttpsPorts.Select(p => GetUrlPrefix(p, true)));
                    UninstallUrlAcls(CustomHttpPorts.Select(p => GetUrlPrefix(p, false)));
                    break;
            }
        }

        /// <summary>
        /// Holds the single configured unencrypted authentication port, bound as an HTTP prefix.
        /// </summary>
        private IEnumerable<int> CustomHttpPorts => new List<int> { _systemInformation.LocalProxyService.Settings.UnencryptedAuthenticationListenPort };

        /// <summary>
        /// Holds the configured REST and authentication ports, used for both SSL bindings and HTTPS
        /// prefixes.
        /// </summary>
        private IEnumerable<int> CustomHttpsPorts => new List<int>
        {
            _systemInformation.LocalProxyService.Settings.RestListenPort,
            _systemInformation.LocalProxyService.Settings.AuthenticationListenPort
        };

        /// <summary>
        /// Default values come from a new ProxyServiceSettings, not from the stored configuration.
        /// </summary>
        private IEnumerable<int> DefaultHttpPorts => new List<int> { new ProxyServiceSettings().UnencryptedAuthenticationListenPort };

        private IEnumerable<int> DefaultHttpsPorts => new List<int>
        {
            new ProxyServiceSettings().RestListenPort,
            new ProxyServiceSettings().AuthenticationListenPort
        };
    }
}
