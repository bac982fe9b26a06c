using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using Garvovex.Sense.Common.Security.Privileges;
using Garvovex.Sense.Communication.Security;
using Garvovex.Sense.Communication.Security.Certificates;
using Garvovex.Sense.Logging;
using Repository.Core.Logging;

namespace Repository.Core.Bootstrap
{
    /// <summary>
    /// Shared helpers for bootstrappers that reserve URLs through netsh and bind SSL certificates
    /// to ports. Each action is written to the audit log.
    /// </summary>
    public abstract class AbstractBootstrapper : IBootstrapper
    {
        public const string ADDING_URL_ACL_STRING = "Adding URL ACL: ";
        public const string REMOVING_URL_ACL_STRING = "Removing URL ACL: ";

        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;

        private readonly Func<Command, string, CommandLineExecutor> _newCommandLine;
        private readonly Garvovex.Sense.Common.Security.Privileges.ISystemPrivileges _systemPrivileges;
        private readonly IQSLog _auditLog;

        protected readonly ICertSetup _certSetup;

        public abstract string GetName();
        public abstract void Install(BootstrapState bootstrapState);
        public abstract void Uninstall(BootstrapState bootstrapState);

        protected AbstractBootstrapper(Func<Command, string, CommandLineExecutor> newCommandLine, ICertSetup certSetup, IQSLogManager logManager, ISystemPrivileges systemPrivileges)
        {
            _newCommandLine = newCommandLine;
            _certSetup = certSetup;
            _systemPrivileges = systemPrivileges;
            _auditLog = logManager.GetLogger(Facility.AuditLog, _declaringType);
        }

        protected void InstallUrlAcls(IEnumerable<string> urls)
        {
            // we cant' create urlacls without knowing the service user group
            if (_systemPrivileges.GetServiceUserGroupSid() == null)
            {
                return;
            }
            // Materialised once because the urls are enumerated twice below.
            var urlsArray = urls as string[] ?? urls.ToArray();
            // exiting acls are uninstalled to avoid duplicates.
            UninstallUrlAcls(urlsArray);
            // Duplicate urls would make netsh fail on the second add.
            foreach (var url in urlsArray.Distinct())
            {
                // The acl allows http listeners to listen to the specified port, over the specified URL.
                var addUrlAclCommand = GenerateAddUrlAcl(url);
                _auditLog.LogConsole(QSLogLevel.Info, () => string.Format(CultureInfo.InvariantCulture, ADDING_URL_ACL_STRING + "{0}", addUrlAclCommand));
                _newCommandLine(Command.NetShell, addUrlAclCommand);
            }
        }

        /// <summary>
        /// Installs the SSL bindings for each https port.
        /// </summary>
        /// <param name="httpsPorts">The https ports to listen on.</param>
        protected void InstallSslBindings(IEnumerable<int> httpsPorts)
        {
            // we can't do anything without knowing the service user group
            if (_systemPrivileges.GetServiceUserGroupSid() == null)
            {
                return;
            }
            foreach (var port in httpsPorts.ToArray().Distinct())
            {
                _auditLog.LogConsole(QSLogLevel.Info, () => string.Format(CultureInfo.InvariantCulture, "Binding SSL certificate to port: {0}", port));

                // Skips ports that already have a binding.
                _certSetup.InstallSSLIfNotPresent(port);
            }
        }

        /// <summary>
        /// Installs the SSL bindings for each https port with the external certificate.
        /// </summary>
        /// <param name="httpsPorts">The https ports to listen on.</param>
        /// <param name="cert">The certificate to be bound to the https port.</param>
        protected void InstallSslBindings(IEnumerable<int> httpsPorts, IDotNetCert cert)
        {
            // we can't do anything without knowing the service user group
            if (_systemPrivileges.GetServiceUserGroupSid() == null)
            {
                return;
            }
            foreach (var port in httpsPorts.ToArray().Distinct())
            {
                _auditLog.LogConsole(QSLogLevel.Info, () => string.Format(CultureInfo.InvariantCulture, "Binding external SSL certificate {0} to port: {1}", cert.Thumbprint, port));

                _certSetup.InstallExternalSSLIfNotPresent(port, cert);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1055:URI return values should not be strings", Justification = "Return value is not a URI")]
        protected string GetUrlPrefix(int port, bool useHttps)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}://+:{1}/", useHttps ? "https" : "http", port);
        }

        /// <summary>
        /// Uninstalls the SSL bindings on all https ports.
        /// </summary>
        /// <param name="httpsPorts">The https ports to listen on.</param>
        protected void UninstallSslBindings(IEnumerable<int> httpsPorts)
        {
            // Unlike install, uninstall runs even when the service user group SID is unknown.
            foreach (var port in httpsPorts.Distinct())
            {
                _auditLog.LogConsole(QSLogLevel.Info, () => string.Format(CultureInfo.InvariantCulture, "Unbinding SSL certificate from port: {0}", port));
                _certSetup.UninstallSSL(port);
            }
        }

        protected void UninstallUrlAcls(IEnumerable<string> urls)
        {
            foreach (var url in urls.Distinct<string>())
            {
                var removeUrlAclCommand = GenerateDeleteUrlAcl(url);
                _auditLog.LogConsole(QSLogLevel.Info, () => string.Format(CultureInfo.InvariantCulture, REMOVING_URL_ACL_STRING + "{0}", removeUrlAclCommand));
                _newCommandLine(Command.NetShell, removeUrlAclCommand);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1055:URI return values should not be strings", Justification = "Return value is not a URI")]
        private static string GenerateAddUrlAcl(string url)
        {
            // The reservation is granted to the local Garvovex Sense Service Users group, which
            // must exist for netsh to accept it.
            return "http add urlacl url=" + url + " User=\"\\Garvovex Sense Service Users\" listen=yes";
        }

        [SuppressMessage("Microsoft.Design", "CA1055:URI return values should not be strings", Justification = "Return value is not a URI")]
        private static string GenerateDeleteUrlAcl(string url)
        {
            return "http delete urlacl url=" + url;
        }
    }
}
