/*
 * Registers the scheduler's fixed ports: at CertificatesInstalled it installs SSL bindings and
 * HTTPS and HTTP URL ACLs, and an uninstall at Init removes the same entries; every other state
 * does nothing.
 */
using System.Linq;
using System.Reflection;
using Garvovex.Sense.Communication.Security;
using Garvovex.Sense.Logging;
using System;
using System.Collections.Generic;
using System.Security.Principal;

namespace Repository.Core.Bootstrap
{
    /// <summary>
    ///     Installs project specifics
    ///     Some projects might not use it at all
    /// </summary>
    internal class SchedulerBootstrapper : AbstractBootstrapper
    {
        /// <summary>
        /// Supplies the name returned by GetName.
        /// </summary>
        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;

        public SchedulerBootstrapper(
            Func<Command, string, CommandLineExecutor> newCommandLine,
            ICertSetup certSetup,
            IQSLogManager logManager,
            Garvovex.Sense.Common.Security.Privileges.ISystemPrivileges systemPrivileges)
            : base(newCommandLine, certSetup, logManager, systemPrivileges)
        {
        }

        /// <summary>
        /// Only the CertificatesInstalled state does any installing; other states fall through the
        /// switch untouched.
        /// </summary>
        public override void Install(BootstrapState bootstrapState)
        {
            switch (bootstrapState)
            {
                case BootstrapState.CertificatesInstalled:
                    InstallSslBindings(HttpsPorts);
                    InstallUrlAcls(HttpsPorts.Select(p => GetUrlPrefix(p, true)));
                    InstallUrlAcls(HttpPorts.Select(p => GetUrlPrefix(p, false)));
                    break;
            }
        }

        /// <summary>
        /// Uninstall mirrors Install, using the same port lists, but runs at Init.
        /// </summary>
        public override void Uninstall(BootstrapState bootstrapState)
        {
            switch (bootstrapState)
            {
                case BootstrapState.Init:
                    UninstallSslBindings(HttpsPorts);
                    UninstallUrlAcls(HttpsPorts.Select(p => GetUrlPrefix(p, true)));
                    UninstallUrlAcls(HttpPorts.Select(p => GetUrlPrefix(p, false)));
                    break;
            }
        }

        public override string GetName()
        {
            return _declaringType.Name;
        }

        /// <summary>
        /// A fixed port used only with an HTTP URL prefix.
        /// </summary>
        private IEnumerable<int> HttpPorts => new List<int>{5252};

        /// <summary>
        /// Fixed ports used for both SSL bindings and HTTPS URL prefixes.
        /// </summary>
        private IEnumerable<int> HttpsPorts => new List<int> { 5050, 5151 };
    }
}
