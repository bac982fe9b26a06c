using Garvovex.Sense.Communication.Security.Certificates;
using Repository.Domain.Model;
using System;

namespace Repository.Core.Certificates
{
    public interface IDiskCertificateStore
    {
        /// <summary>
        /// Gets the folder path where the certificates are stored.
        /// </summary>
        /// <returns>An string with the certificates folder path</returns>
        string GetStorePath();

        /// <summary>
        /// Writes the certificates to overrideCertificateFolder when one is given, or else to the
        /// store path.
        /// </summary>
        string StoreCertificates(CertificateExportParameters certificateExportParameters, string overrideCertificateFolder = null, bool issueCertificate = true);

        void CreateLocalCertificates();

        IOwnedDotNetCert GetLocalCertificate(CertType certType);

        /// <summary>
        /// Event-handler form of CreateLocalCertificates.
        /// </summary>
        void CreateLocalCertificates(object sender, EventArgs e);
    }
}
