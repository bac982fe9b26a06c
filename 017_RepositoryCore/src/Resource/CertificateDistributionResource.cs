/*
 * Serves the certificate REST endpoints: exporting certificates for named machines into a disk
 * store, reporting that store's path, and distributing a certificate for a server node
 * configuration. The export, path and distribution endpoints first call
 * EvaluateGarvoraSectionAccess, so a user without access to the certificates section gets a
 * SecurityException before any other work. Export also calls IsCentralQrs, which refuses unless
 * the root certificate holds a private key. Results come back as strings, and successful calls
 * record a summary under the X-Garvovex-SuccessInfo key of the user context's AdditionalInfo.
 */
using System;
using System.Globalization;
using System.Linq;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Communication.Security;
using Garvovex.Sense.Logging;
using Repository.Core.Certificates;
using Repository.Core.Exceptions;
using Repository.Core.Logging;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Localization;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Certificate export and distribution endpoints. Every endpoint first requires access to the
    /// GARVORA certificates section.
    /// </summary>
    internal class CertificateDistributionResource : ICertificateDistributionResource
    {
        /// <summary>
        /// Decides whether the current user may reach the transient certificates section object;
        /// only EvaluateGarvoraSectionAccess consults it.
        /// </summary>
        private readonly ISecurityRuleEngine _securityRuleEngine;
        private readonly IUserContext _userContext;
        /// <summary>
        /// IsCentralQrs inspects its root container certificate, and a missing private key blocks
        /// export.
        /// </summary>
        private readonly ICertSetup _certSetup;
        private readonly ICertificateDistributor _certificateDistributor;
        /// <summary>
        /// Supplies the export staging path and performs the actual write of the exported
        /// certificates.
        /// </summary>
        private readonly IDiskCertificateStore _diskCertificateStore;
        private readonly IQSLog _qsLog;

        public CertificateDistributionResource(ISecurityRuleEngine securityRuleEngine,
            IUserContext userContext,                                               
            ICertSetup certSetup,
            ICertificateDistributor certificateDistributor,
            IQSLogManager qsLogManager,
            IDiskCertificateStore diskCertificateStore)
        {
            // DI
            _securityRuleEngine = securityRuleEngine;
            _userContext = userContext;
            _certSetup = certSetup;
            _certificateDistributor = certificateDistributor;
            // The logger is bound to the GARVORA facility and the runtime type, so log entries
            // name the concrete class.
            _qsLog = qsLogManager.GetLogger(Facility.GARVORA, GetType());
            _diskCertificateStore = diskCertificateStore;
        }

        #region rest
        

        [RESTMethodLogging(Service = GarvovexService.CentralNode, AuditSecurityLog = true, SecurityClassType = SecurityClass.Management, UseCase = UseCase.ManageSecuritySetup)]
        public string ExportCertificates(CertificateExportParameters certificateExportParameters)
        {
            // Order matters: the access check runs before the root-key check and before parameter
            // validation, so an unauthorized caller gets the security error even when the body is
            // also invalid.
            EvaluateGarvoraSectionAccess();
            IsCentralQrs();

            if (certificateExportParameters == null)
            {
                _qsLog.Error(new QrsLogData(_userContext), QRS.repository_core_resource_certificatedistributionresource_body_parameters_missing);
                throw new ValidationFailedException(() => QRS.repository_core_resource_certificatedistributionresource_body_parameters_missing);
            }

            // An empty machine list is rejected the same as a null one, and each failure is logged
            // before the ValidationFailedException is thrown.
            if (certificateExportParameters.MachineNames == null || !certificateExportParameters.MachineNames.Any())
            {
                _qsLog.Error(new QrsLogData(_userContext), QRS.repository_core_resource_certificatedistributionresource_machine_name_must_be_specified);
                throw new ValidationFailedException(() => QRS.repository_core_resource_certificatedistributionresource_machine_name_must_be_specified);
            }

            // The path is read before storing so it can be both returned and echoed in the success
            // info.
            var stagingDirectory = _diskCertificateStore.GetStorePath();

            try
            {
                // On success, the info log records the user's ID and name, the host names joined
                // with commas, and whether the secrets key was included.
                _diskCertificateStore.StoreCertificates(certificateExportParameters, null, true);
                _qsLog.Info(new QrsLogData(_userContext), string.Format(CultureInfo.InvariantCulture,
                    "User {0} ({1}) is generating certificates for the following host name(s): {2} ({3})",
                    _userContext.CurrentUser().UserId, _userContext.CurrentUser().Name, string.Join(", ", certificateExportParameters.MachineNames), certificateExportParameters.IncludeSecretsKey?"including the secrets key":"not including the secrets key"));

            }
            catch (IllegalMachineNameException e)
            {
                // An illegal machine name becomes a validation failure whose localized text
                // carries the original exception message; other exceptions from the store pass
                // through unchanged.
                var exception = new ValidationFailedException(new LocalizedResource(() => QRS.repository_core_resource_certificatedistributionresource_export_illegalmachinenames, e.Message));
                _qsLog.Error("Failed to store certificates", exception);
                throw exception;
            }

            // AdditionalInfo may be null here; then no success summary is recorded, but the path
            // is still returned.
            if (_userContext.AdditionalInfo != null)
            {
                var machineNames = string.Join(", ", certificateExportParameters.MachineNames);
                _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] =
                    string.Format(CultureInfo.InvariantCulture,
                        "Cerificate exported with export path '{0}'. Machine(s) '{1}'",
                        stagingDirectory, machineNames);
            }
            return stagingDirectory;
        }

        [RESTMethodLogging(Service = GarvovexService.CentralNode, AuditSecurityLog = true, SecurityClassType = SecurityClass.Management, UseCase = UseCase.ExportCertificate)]
        public string ExportCertificatesPath()
        {
            // Only the section access check applies here, so unlike export, reading the path needs
            // no root private key.
            EvaluateGarvoraSectionAccess();

            return _diskCertificateStore.GetStorePath();
        }

        [RESTMethodLogging(Service = GarvovexService.CentralNode, AuditSecurityLog = true, SecurityClassType = SecurityClass.Management, UseCase = UseCase.DistributeCertificate)]
        public string DistributeCertificate(Guid serverNodeConfigurationID)
        {
            EvaluateGarvoraSectionAccess();

            // The distributor's callback fills this with the result it passes, and that value is
            // what the endpoint returns.
            var password = string.Empty;
            Exception exception = null;
            // The success summary is written before distribution starts, so it is already present
            // if distribution then throws.
            _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] =
                string.Format(CultureInfo.InvariantCulture,
                    "Distrubuted certificate with server node configuration id '{0}'",
                    serverNodeConfigurationID);

            // The event turns the callback-based distribution into a blocking call: the request
            // thread waits until either the callback delivers the result or the start call throws.
            using (var mre = new System.Threading.ManualResetEvent(false))
            {
                try
                {
                    _certificateDistributor.DistributeCertificateAsync(serverNodeConfigurationID, (result) =>
                    {
                        password = result;
                        mre?.Set();
                    });
                }
                catch (Exception e)
                {
                    // A synchronous failure must set the event too; the callback will not deliver
                    // a result in that case, and WaitOne would otherwise keep waiting.
                    exception = e;
                    mre.Set();
                }
                mre.WaitOne();
            }

            // The captured exception is rethrown only after the event has been disposed by the
            // using block.
            if (exception != null)
            {
                throw exception;
            }

            return password;
        }

        [RESTMethodLogging(Service = GarvovexService.CentralNode, AuditSecurityLog = true, SecurityClassType = SecurityClass.Management, UseCase = UseCase.ReDistributeCertificate)]
        public void RedistributeCertificate(Guid serverNodeConfigurationID)
        {
            throw new NotImplementedException("RedistributeCertificate is not implemented yet");
        }
        #endregion

        #region private methods

        /// <summary>
        /// Logs and throws a SecurityException when the rule engine denies the current user access
        /// to GARVORASection_Certificates.
        /// </summary>
        private void EvaluateGarvoraSectionAccess()
        {
            if (!_securityRuleEngine.EvaluateTransientObjectAccess(_userContext, "GARVORASection_Certificates"))
            {
                _qsLog.Error(new QrsLogData(_userContext), QRS.repository_core_repository_common_modelrepository_forbidden);
                throw new SecurityException(() => QRS.repository_core_repository_common_modelrepository_forbidden);
            }
        }

        private void IsCentralQrs()
        {
            // Export proceeds only when the root container's certificate has a private key;
            // otherwise a validation error is logged and thrown.
            if (!_certSetup.RootContainer.Certificate.HasPrivateKey)
            {
                _qsLog.Error(new QrsLogData(_userContext), QRS.repository_core_resource_certificatedistributionresource_export_certificates_from_central_qrs_only);
                throw new ValidationFailedException(() => QRS.repository_core_resource_certificatedistributionresource_export_certificates_from_central_qrs_only);
            }
        }

        #endregion
    }
}
