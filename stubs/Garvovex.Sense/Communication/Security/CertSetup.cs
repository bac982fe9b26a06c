// Stand-in for the maker's Garvovex.Sense.Communication.Security.CertSetup: the node's certificates (kept by
// CertificateFiles) and their bindings to https ports. Mono's HttpListener takes the certificate of port N from
// <application data>/.mono/httplistener/N.cer and its private key from N.pvk (a PVK file), so binding writes those.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Garvovex.Sense.Common.Security.Certificates;
using Garvovex.Sense.Communication.Security.Certificates;

namespace Garvovex.Sense.Communication.Security
{
    public class CertContainer
    {
        public CertContainer(IOwnedDotNetCert certificate, bool isValid)
        {
            Certificate = certificate;
            IsValid = isValid;
        }

        public IOwnedDotNetCert Certificate { get; }

        public bool IsValid { get; }
    }

    public class CertSetup : ICertSetup
    {
        private const uint PvkMagic = 0xb0b5f11e;
        private const uint KeyExchange = 1;
        private readonly CertificateFiles _files;

        public CertSetup(CertificateFiles files)
        {
            _files = files;
        }

        public StartupService StartupService { get; set; }

        public CertContainer RootContainer => Container(CertKind.Root);

        public CertContainer ServiceContainer => Container(CertKind.Service);

        public CertContainer ClientContainer => Container(CertKind.Client);

        public CertContainer ServiceClusterContainer => Container(CertKind.ServiceCluster);

        public bool AreCertsCorrectlyInstalled(bool validateServiceCluster)
        {
            return RootContainer.IsValid && ServiceContainer.IsValid && ClientContainer.IsValid &&
                   (!validateServiceCluster || ServiceClusterContainer.IsValid);
        }

        public void InstallSSLIfNotPresent(int port)
        {
            var service = ServiceContainer;
            if (!service.IsValid)
                throw new InvalidOperationException("No valid service certificate to bind to port " + port);
            InstallExternalSSLIfNotPresent(port, service.Certificate);
        }

        public void InstallExternalSSLIfNotPresent(int port, IDotNetCert cert)
        {
            var certificatePath = BindingPath(port, ".cer");
            if (File.Exists(certificatePath) && new X509Certificate2(certificatePath).Thumbprint == cert.Thumbprint)
                return;
            var blob = ((ICspAsymmetricAlgorithm)cert.Certificate.PrivateKey).ExportCspBlob(true);
            Directory.CreateDirectory(Path.GetDirectoryName(certificatePath));
            using (var writer = new BinaryWriter(File.Create(BindingPath(port, ".pvk"))))
            {
                foreach (var field in new[] { PvkMagic, 0u, KeyExchange, 0u, 0u, (uint)blob.Length })
                    writer.Write(field);
                writer.Write(blob);
            }
            File.WriteAllBytes(certificatePath, cert.Certificate.RawData);
        }

        public void UninstallSSL(int port)
        {
            File.Delete(BindingPath(port, ".cer"));
            File.Delete(BindingPath(port, ".pvk"));
        }

        /// <summary>The certificate browsers are served: the one with the thumbprint among the node's own and the
        /// user's personal certificates, else the service certificate.</summary>
        public IDotNetCert GetSslBrowserCert(string thumbprint = null)
        {
            if (!string.IsNullOrEmpty(thumbprint))
            {
                var own = Enum.GetValues(typeof(CertKind)).Cast<CertKind>().Select(_files.Load)
                    .FirstOrDefault(c => string.Equals(c?.Thumbprint, thumbprint, StringComparison.OrdinalIgnoreCase));
                if (own != null)
                    return own;
                using (var store = new X509Store(StoreName.My, StoreLocation.CurrentUser))
                {
                    store.Open(OpenFlags.ReadOnly);
                    var found = store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false);
                    if (found.Count > 0)
                        return new DotNetCert(found[0]);
                }
            }
            return ServiceContainer.Certificate;
        }

        private CertContainer Container(CertKind kind)
        {
            var certificate = _files.Load(kind);
            var root = kind == CertKind.Root ? certificate : _files.Load(CertKind.Root);
            var isValid = CertificateFiles.IsValid(certificate, root) && (kind == CertKind.Root || certificate.HasPrivateKey);
            return new CertContainer(certificate, isValid);
        }

        private static string BindingPath(int port, string extension)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "httplistener", port + extension);
        }
    }
}
