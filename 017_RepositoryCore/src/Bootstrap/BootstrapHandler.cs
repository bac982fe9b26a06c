/*
 * Runs the bootstrap sequence across every injected IBootstrapper. Initialize is called first: it
 * prints a product banner when a console is attached, demands administrator rights, and in Install
 * mode demands that the service user group exists. Bootstrap is then called once per
 * BootstrapState. On Init it clears the shared certificates-installed signal. It then dispatches
 * each bootstrapper's Install or Uninstall according to the command-line mode, and after
 * CertificatesInstalled it raises that signal for other services.
 */
using System.Reflection;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Configuration;
using Garvovex.Sense.Common.Security;
using Garvovex.Sense.Common.Security.Certificates;
using Garvovex.Sense.Common.Security.Privileges;
using Garvovex.Sense.Logging;
using Repository.Core.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Security;

namespace Repository.Core.Bootstrap
{
    public class BootstrapHandler : IBootstrapHandler
    {
        /// <summary>
        /// Resolved once per type and passed to the log manager as the logger's owning type.
        /// </summary>
        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;
        private readonly IEnumerable<IBootstrapper> _bootstrappers;
        private readonly INodeConfig _nodeConfig;
        private readonly IQSLog _systemLog;
        private readonly ICertificatesInstalled _certificatesInstalled;
        private readonly ISystemPrivileges _systemPrivileges;

        public BootstrapHandler(IEnumerable<IBootstrapper> bootstrappers, IQSLogManager logManager, INodeConfig nodeConfig, ICertificatesInstalled certificatesInstalled, ISystemPrivileges systemPrivileges)
        {
            _bootstrappers = bootstrappers;
            _nodeConfig = nodeConfig;
            // Logs under the Bootstrap facility; the console progress lines in Install and
            // Uninstall go through this logger too.
            _systemLog = logManager.GetLogger(Facility.Bootstrap, _declaringType);
            _certificatesInstalled = certificatesInstalled;
            _systemPrivileges = systemPrivileges;
        }

        public void Initialize()
        {
            // The banner is shown only when a console is attached, so runs without a console skip
            // straight to the privilege checks.
            if (ConsoleUtility.GotConsole())
            {
                ConsoleUtility.ClearConsoleLine(0);
                var versionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location);

                Console.WriteLine("{0} {1}", versionInfo.ProductName, versionInfo.ProductVersion);
                Console.WriteLine(versionInfo.LegalCopyright);
                // The mode name is lowercased with the invariant culture, so BootstrapMode.Install
                // prints as "install" whatever the machine's locale.
                Console.WriteLine("Running in bootstrap {0} mode.", _nodeConfig.CommandLine.Bootstrap.ToString().ToLower(CultureInfo.InvariantCulture));
                Console.WriteLine();
            }

            // This check applies in every mode and throws before any bootstrapper runs.
            if (!_systemPrivileges.IsAdministrator()) 
            {
                throw new SecurityException("Bootstrap mode has to be run with elevated privileges");
            }

            // Only Install mode checks for the group; a null SID is taken to mean the group does
            // not exist.
            if (_nodeConfig.CommandLine.Bootstrap == BootstrapMode.Install)
            {
                    var serviceUserGroupSid = _systemPrivileges.GetServiceUserGroupSid();
                    if (serviceUserGroupSid == null)
                    {
                        throw new SecurityException(string.Format(CultureInfo.InvariantCulture, "Required security group {0} is missing", "Garvovex Sense Service Users"));
                    }
            }
        }

        public void Bootstrap(BootstrapState bootstrapState)
        {
            if (bootstrapState == BootstrapState.Init)
            {
                // Resetting on Init makes each new bootstrap pass start with the signal cleared.
                _certificatesInstalled.Reset();
            }
            BootstrapInner(bootstrapState);

            // The signal is raised only after every bootstrapper has finished this state; if one
            // throws, the exception escapes first and no signal is sent.
            if (bootstrapState == BootstrapState.CertificatesInstalled)
            {
                _systemLog.Info("Signalling other services that certificates are installed..");
                _certificatesInstalled.Signal();
            }
        }

        private void BootstrapInner(BootstrapState bootstrapState)
        {
            if (_nodeConfig.CommandLine.Bootstrap == BootstrapMode.Install || _nodeConfig.CommandLine.Bootstrap == BootstrapMode.Default || _nodeConfig.CommandLine.Bootstrap == BootstrapMode.Logs)
            {
                // Install, Default and Logs modes all run the install path.
                Install(bootstrapState);
            }
            else if (_nodeConfig.CommandLine.Bootstrap == BootstrapMode.Uninstall)
            {
                Uninstall(bootstrapState);
            }
            else if (!_nodeConfig.AppConfig.DisableAutomaticBootstrap && _systemPrivileges.IsAdministrator())
            {
                // Any other mode falls back to installing only when automatic bootstrap is not
                // disabled and the process is elevated.
                Install(bootstrapState);
            }
            else
            {
                // When neither condition allows installing, this state is skipped and only logged.
                _systemLog.Info(string.Format(CultureInfo.InvariantCulture, "Skipping bootstrap state {0} since process is not running under elevated privileges or automatic bootstrap is disabled", bootstrapState));
            }
        }

        /// <summary>
        /// Returns true for every mode except Install and Uninstall; for example, Default and Logs
        /// both return true.
        /// </summary>
        public bool RequiresDatabaseAccess()
        {
            return _nodeConfig.CommandLine.Bootstrap != BootstrapMode.Install &&
                   _nodeConfig.CommandLine.Bootstrap != BootstrapMode.Uninstall;
        }

        private void Install(BootstrapState bootstrapState)
        {
            // Bootstrappers run in enumeration order, and an exception from one stops the rest for
            // this state.
            foreach (var bootstrapper in _bootstrappers)
            {
                // The message is passed as a lambda, so the string is built only when the logger
                // uses it.
                _systemLog.LogConsole(QSLogLevel.Info, () => string.Format(CultureInfo.InvariantCulture, "Running install on {0} in state {1}..", bootstrapper.GetName(), bootstrapState));
                bootstrapper.Install(bootstrapState);
            }
        }

        private void Uninstall(BootstrapState bootstrapState)
        {
            foreach (var bootstrapper in _bootstrappers)
            {
                // Uninstall visits the bootstrappers in the same order as Install.
                _systemLog.LogConsole(QSLogLevel.Info, () => string.Format(CultureInfo.InvariantCulture, "Running uninstall on {0} in state {1}..", bootstrapper.GetName(), bootstrapState));
                bootstrapper.Uninstall(bootstrapState);
            }
        }
    }
}
