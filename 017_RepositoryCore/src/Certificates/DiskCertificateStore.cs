using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Garvovex.Sense.Common.Security;
using Garvovex.Sense.Communication.Security;
using Garvovex.Sense.Communication.Security.Certificates;
using Garvovex.Sense.IO;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using Repository.Core.Exceptions;
using Repository.Domain.Model;

namespace Repository.Core.Certificates
{
    /// <summary>
    /// Writes certificates to disk: exported ones (one folder per machine name under the store path) and this
    /// node's own local copies (root, server and client certificate in the local folder), which are read back.
    /// </summary>
    public class DiskCertificateStore : IDiskCertificateStore
    {
        /// <summary>
        /// Subfolder of the store path that holds this node's own copies, which GetLocalCertificate
        /// reads back.
        /// </summary>
        private const string LOCAL_FOLDER = ".Local Certificates";
        private readonly ISystemFolderInformation _systemFolderInformation;
        private readonly ICertSetup _certSetup;
        private readonly ISecuritySetup _securitySetup;
        private readonly IDnsHandler _dnsHandler;

        public DiskCertificateStore(ISystemFolderInformation systemFolderInformation, ICertSetup certSetup, ISecuritySetup securitySetup, IDnsHandler dnsHandler)
        {
            _systemFolderInformation = systemFolderInformation;
            _certSetup = certSetup;
            _securitySetup = securitySetup;
            _dnsHandler = dnsHandler;
        }

        public string GetStorePath()
        {
            return Path.Combine(_systemFolderInformation.GetRepositoryFolder(), "Exported Certificates");
        }

        /// <summary>
        /// Returns the folder written to: the override when one is given, otherwise the store path.
        /// </summary>
        public string StoreCertificates(CertificateExportParameters certificateExportParameters, string overrideCertificateFolder = null, bool issueCertificate = true)
        {
            // Names are trimmed first, so a blank entry trims to empty and Uri.CheckHostName
            // reports it as Unknown.
            var machineNames = certificateExportParameters.MachineNames.Select(name => name.Trim()).ToList();
            var illegalNames = machineNames.Where(name => Uri.CheckHostName(name) == UriHostNameType.Unknown).ToList();
            // Every bad name is reported at once, and nothing is written unless all names pass.
            if (illegalNames.Any())
            {
                throw new IllegalMachineNameException(string.Join(", ", illegalNames));
            }
            // Without issuing, every machine gets this node's own certificates.
            var pairs = issueCertificate
                ? _securitySetup.GenerateNewSecuritySetup(machineNames)
                : machineNames.Distinct().ToDictionary(name => name, name => new CertPair(_certSetup.ClientContainer.Certificate, _certSetup.ServiceContainer.Certificate));
            var folder = overrideCertificateFolder ?? GetStorePath();
            // Each machine's files go to a subfolder named after it; writing again overwrites
            // files of the same name.
            foreach (var pair in pairs)
            {
                Write(Path.Combine(folder, pair.Key), pair.Value, certificateExportParameters);
            }
            return folder;
        }

        public void CreateLocalCertificates()
        {
            // Windows format with an empty password, which matches the string.Empty that
            // GetLocalCertificate opens the files with.
            var parameters = new CertificateExportParameters { MachineNames = new[] { _dnsHandler.FindDnsMachineForLocalhost() }, CertificatePassword = string.Empty, ExportFormat = ExportFormatEnum.Windows };
            var pair = new CertPair(_certSetup.ClientContainer.Certificate, _certSetup.ServiceContainer.Certificate);
            Write(Path.Combine(GetStorePath(), LOCAL_FOLDER), pair, parameters);
        }

        /// <summary>
        /// Event-handler form, so the same work can be subscribed to an event.
        /// </summary>
        public void CreateLocalCertificates(object sender, EventArgs e)
        {
            CreateLocalCertificates();
        }

        public IOwnedDotNetCert GetLocalCertificate(CertType certType)
        {
            // The root is read from its .cer because its .pfx is written only with IncludeCa;
            // Service maps to "server.pfx", Client to "client.pfx".
            var path = Path.Combine(GetStorePath(), LOCAL_FOLDER, FileName(certType) + (certType == CertType.Root ? ".cer" : ".pfx"));
            // Exportable so the private key loaded from the .pfx can be exported again.
            return new DotNetCert(new X509Certificate2(path, string.Empty, X509KeyStorageFlags.Exportable));
        }

        private void Write(string folder, CertPair pair, CertificateExportParameters parameters)
        {
            // Creates any missing parent folders and does nothing if the folder exists.
            Directory.CreateDirectory(folder);
            // A null password counts as empty: PEM keys stay unencrypted and the .pfx gets an
            // empty password.
            var password = parameters.CertificatePassword ?? string.Empty;
            var root = _certSetup.RootContainer.Certificate.Certificate;
            var certificates = new Dictionary<CertType, X509Certificate2>
            {
                { CertType.Root, root },
                { CertType.Service, pair.ServiceCert.Certificate },
                { CertType.Client, pair.ClientCert.Certificate }
            };
            // The service cluster certificate is added, as "service_cluster" files, only on
            // request.
            if (parameters.IncludeSecretsKey)
            {
                certificates.Add(CertType.ServiceCluster, _certSetup.ServiceClusterContainer.Certificate.Certificate);
            }
            foreach (var certificate in certificates)
            {
                // The root goes out with its private key only when the CA is asked for.
                var withKey = certificate.Key != CertType.Root || parameters.IncludeCa;
                var name = Path.Combine(folder, FileName(certificate.Key));
                if (parameters.ExportFormat == ExportFormatEnum.Pem)
                {
                    File.WriteAllText(name + ".pem", Pem(DotNetUtilities.FromX509Certificate(certificate.Value)));
                    if (withKey)
                    {
                        // The certificate must carry an RSA private key for this cast and export.
                        File.WriteAllText(name + "_key.pem", Pem(DotNetUtilities.GetRsaKeyPair((RSA)certificate.Value.PrivateKey).Private, password));
                    }
                }
                else
                {
                    // The public .cer is always written; only the key file depends on withKey.
                    File.WriteAllBytes(name + ".cer", certificate.Value.Export(X509ContentType.Cert));
                    if (withKey)
                    {
                        File.WriteAllBytes(name + ".pfx", certificate.Value.Export(X509ContentType.Pkcs12, password));
                    }
                }
            }
        }

        private static string FileName(CertType certType)
        {
            // Service gives "server", ServiceCluster gives "service_cluster", and others give
            // their lowercased name, e.g. Root gives "root".
            return certType == CertType.Service ? "server" : certType == CertType.ServiceCluster ? "service_cluster" : certType.ToString().ToLowerInvariant();
        }

        /// <summary>A key goes under the export's password as the .pfx files do (in the clear when it is empty).</summary>
        private static string Pem(object item, string password = "")
        {
            using (var writer = new StringWriter())
            {
                // An empty password writes the key in the clear.
                if (password.Length == 0)
                    new PemWriter(writer).WriteObject(item);
                else
                    new PemWriter(writer).WriteObject(item, "AES-256-CBC", password.ToCharArray(), new SecureRandom());
                return writer.ToString();
            }
        }
    }
}
