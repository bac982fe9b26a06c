/*
 * Rides on the Service lifecycle. The base Initialize creates the engine, calls Configure to
 * register the setup routes and starts listening, then calls PostInitialize outside its lock.
 * PostInitialize hooks and starts the verification web service. Terminate undoes this in reverse:
 * the web service is unhooked and stopped first, and only then does the base class stop and
 * dispose the REST engine.
 */
using System;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Communication.Security;
using Garvovex.Sense.Logging;
using Garvovex.Sense.Common.Security.EventArguments;
using Repository.Core.Certificates;
using Repository.Core.Resource;

namespace Repository.Core.Services
{
    /// <summary>
    /// Hosts the setup REST interface, where a certificate package is posted, together with the
    /// password verification web server that installs it. CertificatesInstalled is raised once a
    /// package has been installed.
    /// </summary>
    public class SetupService : Service, ISetupService
    {
        private readonly ICertificatePasswordVerificationWebService _certificatePasswordVerificationWebService;

        public event EventHandler CertificatesInstalled;

        public SetupService(IQSLogManager logManager, INodeConfig nodeConfig, ICertSetup certSetup, IRESTEngineFactory restEngineFactory, ILogMaster logMaster,
            ICertificatePasswordVerificationWebService certificatePasswordVerificationWebService)
            : base(logManager, nodeConfig, certSetup, restEngineFactory, logMaster, RestApiConfigurator.Setup.CreateEngine, "Setup")
        {
            _certificatePasswordVerificationWebService = certificatePasswordVerificationWebService;
        }

        protected override void Configure()
        {
            RestApiConfigurator.Setup.RegisterRoutes(_restEngine);
        }

        /// <summary>
        /// Reached only when the base Initialize actually created the engine. A repeated Initialize
        /// returns early inside the lock, so the handler below is never attached twice.
        /// </summary>
        protected override void PostInitialize()
        {
            base.PostInitialize();

            // Subscribing before Start means an installation that completes right after the web
            // service starts is still forwarded.
            _certificatePasswordVerificationWebService.CertificatesInstalled += OnCertificatesInstalled;
            _certificatePasswordVerificationWebService.Start();
        }

        public override void Terminate()
        {
            // Detaching first keeps an installation finishing during shutdown from being forwarded
            // by a service that is stopping.
            _certificatePasswordVerificationWebService.CertificatesInstalled -= OnCertificatesInstalled;
            _certificatePasswordVerificationWebService.Stop();

            base.Terminate();
        }

        /// <summary>
        /// Re-raises the web service's event with this service as the sender and the original
        /// arguments. With no subscribers, the null-conditional call does nothing.
        /// </summary>
        private void OnCertificatesInstalled(object sender, CertificateInstalledEventArgs e)
        {
            CertificatesInstalled?.Invoke(this, e);
        }
    }
}
