/*
 * Manages the HTTPS setup for the printing service on a single hard-coded port, using the base
 * class helpers for SSL bindings and URL reservations. Install does its work only in the
 * CertificatesInstalled state and Uninstall only in the Init state. Any other state is a no-op.
 * Both directions handle the SSL binding first and the URL reservation second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Garvovex.Sense.Common.Security.Privileges;
using Garvovex.Sense.Communication.Security;
using Garvovex.Sense.Communication.Security.Certificates;
using Garvovex.Sense.Logging;

namespace Repository.Core.Bootstrap
{
    internal class PrintingBootstrapper : AbstractBootstrapper
    {
        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;

        public PrintingBootstrapper(Func<Command, string, CommandLineExecutor> newCommandLine, ICertSetup certSetup, IQSLogManager logManager, ISystemPrivileges systemPrivileges) : base(newCommandLine, certSetup, logManager, systemPrivileges)
        {
        }

        public override void Install(BootstrapState bootstrapState)
        {

            if (bootstrapState == BootstrapState.CertificatesInstalled)
            {
                // The certificate is bound before the URL is reserved. Only https prefixes are
                // generated, so no plain http reservation is ever made for this service.
                InstallSslBindings(HttpsPorts);
                // only supporting https communication
                InstallUrlAcls(HttpsPorts.Select(p => GetUrlPrefix(p, true)));
            }
        }

        public override void Uninstall(BootstrapState bootstrapState)
        {
            if (bootstrapState == BootstrapState.Init)
            {
                UninstallSslBindings(HttpsPorts);
                // only supporting https communication
                UninstallUrlAcls(HttpsPorts.Select(p => GetUrlPrefix(p, true)));
            }
        }

        public override string GetName()
        {
            // _declaringType is captured in this class's own static initializer, so the name
            // returned is "PrintingBootstrapper".
            return _declaringType.Name;
        }

        /// <summary>
        /// Gets all https ports over which the printingservice is allowed to listen on.
        /// </summary>
        /// <seealso cref="AbstractBootstrapper.GetUrlPrefix" />
        /// <value>
        /// The https ports.
        /// </value>
        private IEnumerable<int> HttpsPorts
        {
            get { return new List<int>() { 4899 }; }
        }
    }
}
