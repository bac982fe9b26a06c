/*
 * Bootstraps the repository service in two states. At Init it creates the REST and common
 * performance counters, then sets up a certificate authority when the node or startup lock calls
 * for one. At CertificatesInstalled a non-central node grants the service user group access to the
 * service certificate's private key. The certificates-installed step then stores local
 * certificates and installs SSL bindings and URL ACLs on fixed port lists. Uninstall only does
 * work at Init, where it removes those bindings and ACLs. Progress goes to the auditing log.
 */
using System.Linq;
using Garvovex.Sense.Common.Configuration;
using Garvovex.Sense.Common.Communication.REST.Server.Monitoring;
using Garvovex.Sense.Common.Monitoring;
using Garvovex.Sense.Common.Security;
using Garvovex.Sense.Common.Security.Privileges;
using Garvovex.Sense.Communication.Security;
using Garvovex.Sense.Logging;
using Repository.Core.Certificates;
using Repository.Core.Database;
using Repository.Core.Logging;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Principal;

namespace Repository.Core.Bootstrap
{
    /// <summary>
    ///     Installs project specifics
    ///     Some projects might not use it at all
    /// </summary>
    internal class RepositoryBootstrapper : AbstractBootstrapper
    {
        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;
        private readonly INodeConfig _nodeConfig;
        private readonly IRestPerformanceCounterPool _restPerformanceCounterPool;
        private readonly ICommonPerformanceCounterPool _commonPerformanceCounterPool;
        private readonly IQSLog _auditLog;
        private readonly ISecuritySetup _securitySetup;
        private readonly IDiskCertificateStore _diskCertificateStore;
        private readonly ISystemPrivileges _systemPrivileges;
        private readonly IStartupLock _startupLock;

        public RepositoryBootstrapper(
            Func<Command, string, CommandLineExecutor> newCommandLine,
            ICertSetup certSetup,
            INodeConfig nodeConfig,
            IRestPerformanceCounterPool restPerformanceCounterPool,
            ICommonPerformanceCounterPool commonPerformanceCounterPool,
            IQSLogManager logManager,
            ISecuritySetup securitySetup,
            IDiskCertificateStore diskCertificateStore,
            ISystemPrivileges systemPrivileges,
            IStartupLock startupLock)
            : base(newCommandLine, certSetup, logManager, systemPrivileges)
        {
            _nodeConfig = nodeConfig;
            _restPerformanceCounterPool = restPerformanceCounterPool;
            _commonPerformanceCounterPool = commonPerformanceCounterPool;
            // Progress messages here go to the Auditing facility rather than the Bootstrap
            // facility used by BootstrapHandler.
            _auditLog = logManager.GetLogger(Facility.Auditing, _declaringType);
            _securitySetup = securitySetup;
            _diskCertificateStore = diskCertificateStore;
            _systemPrivileges = systemPrivileges;
            _startupLock = startupLock;
        }

        public override string GetName()
        {
            return _declaringType.Name;
        }

        public override void Install(BootstrapState bootstrapState)
        {
            switch (bootstrapState)
            {
                case BootstrapState.Init: 
                    _auditLog.LogConsole(QSLogLevel.Info, () => "Creating REST performance counters..");
                    _restPerformanceCounterPool.CreatePerformanceCounters();
                    _auditLog.LogConsole(QSLogLevel.Info, () => "Creating common performance counters..");
                    _commonPerformanceCounterPool.CreatePerformanceCounters();

                    // The CA is set up on a central node, when hostname restore is enabled on the
                    // command line, or when the startup lock reports an initial creation or a
                    // resumed initial one; otherwise Init only creates counters.
                    if (_nodeConfig.IsCentral || _nodeConfig.CommandLine.EnableRestoreHostname || _startupLock.InitialCreation || _startupLock.ResumeInitial)
                    {
                        _auditLog.LogConsole(QSLogLevel.Info, () => "Setting up certificate authority..");
                        // The only configured value passed is the flag for basic constraints on
                        // the self-signed root.
                        _securitySetup.SetupCA(null, null, false, _nodeConfig.AppConfig.CertificatesSelfSignedRootBasicConstraintsCA);
                    }
                    break;
                case BootstrapState.CertificatesInstalled:
                    // Private-key access is granted only on non-central nodes.
                    if (!_nodeConfig.IsCentral)
                    {
                        var serviceUserGroupSid = _systemPrivileges.GetServiceUserGroupSid();
                        // When the group SID cannot be resolved the grant is skipped without
                        // error, unlike BootstrapHandler.Initialize, which throws in Install mode.
                        if (serviceUserGroupSid != null)
                        {
                            _certSetup.ServiceContainer.Certificate.SetPrivateKeyAccess(serviceUserGroupSid);
                        }
                    }
                    // Local certificates are written to disk before any SSL binding or URL ACL is
                    // installed.
                    CreateLocalCertificates();
                    InstallSslBindings(HttpsPorts);
                    InstallUrlAcls(HttpsPorts.Select(p => GetUrlPrefix(p, true)));
                    InstallUrlAcls(HttpPorts.Select(p => GetUrlPrefix(p, false)));
                    break;
            }
        }

        private void CreateLocalCertificates()
        {
            _auditLog.LogConsole(QSLogLevel.Info, () => "Storing local certificates..");
            // Logs the step to the audit log, then delegates the writing to the disk certificate
            // store.
            _diskCertificateStore.CreateLocalCertificates();
        }

        public override void Uninstall(BootstrapState bootstrapState)
        {
            switch (bootstrapState)
            {
                // Only Init removes anything, so uninstalling in any other state leaves bindings
                // and ACLs in place.
                case BootstrapState.Init:
                    UninstallSslBindings(HttpsPorts);
                    UninstallUrlAcls(HttpsPorts.Select(p => GetUrlPrefix(p, true)));
                    UninstallUrlAcls(HttpPorts.Select(p => GetUrlPrefix(p, false)));
                    break;
            }
        }

        /// <summary>
        /// Fixed ports registered with HTTP URL prefixes only.
        /// </summary>
        private static IEnumerable<int> HttpPorts => new List<int>
        {
            4444,
            4444
        };

        /// <summary>
        /// Fixed ports used both for SSL bindings and for HTTPS URL prefixes.
        /// </summary>
        private static IEnumerable<int> HttpsPorts => new List<int>
        {
            4242,
            4242,
            4242,
            4239,
        };
    }
}
