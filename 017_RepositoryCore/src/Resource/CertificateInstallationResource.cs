/*
 * Exposes a REST endpoint that passes a certificate package to the password-verification web
 * service for installation on a server node, plus a ping endpoint. InstallCertificate first
 * records a success summary naming the package and the real user's ID and directory in the user
 * context, then hands the package on.
 */
using System.Globalization;
using Garvovex.Sense.Common.Logging;
using Repository.Core.Certificates;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
namespace Repository.Core.Resource
{
    /// <summary>
    /// Used to install certificates on a server node
    /// </summary>
    internal class CertificateInstallationResource : ICertificateInstallationResource
    {
        private readonly ICertificatePasswordVerificationWebService _certificatePasswordVerificationWebservice;
        private readonly IUserContext _userContext;

        public CertificateInstallationResource(ICertificatePasswordVerificationWebService certificatePasswordVerificationWebservice,
            IUserContext userContext) : base()
        {
            _certificatePasswordVerificationWebservice = certificatePasswordVerificationWebservice;
            _userContext = userContext;
        }

        [RESTMethodLogging(Service = GarvovexService.CentralNode, AuditSecurityLog = true, SecurityClassType = SecurityClass.Management, UseCase = UseCase.InstallCertificate)]
        public void InstallCertificate(CertificatePackageData certPackageData)
        {
            // The summary is written before the package is handed on, and the package appears in
            // it through its own string conversion.
            _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = string.Format(CultureInfo.InvariantCulture, "Certificate will be installed with certificate package'{0}' by user '{1}\\{2}'", certPackageData, _userContext.CurrentRealUser().UserId, _userContext.CurrentRealUser().UserDirectory);

            // The method returns once this call returns, and it reports no outcome through its
            // void result.
            _certificatePasswordVerificationWebservice.BeginEvaluateCertificatePackageData(certPackageData);
        }

        public bool SetupPing()
        {
            // Always returns true, so a response only confirms that the endpoint was reached.
            return true;
        }

    }
}
