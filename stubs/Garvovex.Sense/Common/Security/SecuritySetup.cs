// Stand-in for the maker's Garvovex.Sense.Common.Security.SecuritySetup: sets up the node's certificate authority
// and certificates (kept by CertificateFiles), issues certificates for other nodes, installs received packages, and
// keeps the secrets key (32 random bytes beside the certificates).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Garvovex.Sense.Common.Security.Certificates;
using Garvovex.Sense.Common.Security.Cryptography;
using Garvovex.Sense.Communication.Security.Certificates;

namespace Garvovex.Sense.Common.Security
{
    public class CertPair
    {
        public CertPair(IOwnedDotNetCert clientCert, IOwnedDotNetCert serviceCert)
        {
            ClientCert = clientCert;
            ServiceCert = serviceCert;
        }

        public IOwnedDotNetCert ClientCert { get; }

        public IOwnedDotNetCert ServiceCert { get; }
    }

    public class SecuritySetup : ISecuritySetup
    {
        private const string ClientName = "Client";
        private const string ServiceClusterName = "ServiceCluster";
        private readonly CertificateFiles _files;
        private readonly IDnsHandler _dnsHandler;

        public SecuritySetup(CertificateFiles files, IDnsHandler dnsHandler)
        {
            _files = files;
            _dnsHandler = dnsHandler;
        }

        public CryptoKey SecretsCryptoKey => File.Exists(_files.SecretsKeyPath) ? new CryptoKey(File.ReadAllBytes(_files.SecretsKeyPath)) : null;

        public bool IsCACorrectlySetup()
        {
            var root = _files.Load(CertKind.Root);
            return CertificateFiles.IsValid(root, root) && root.HasPrivateKey;
        }

        public void SetupCA(string rootName, string hostName, bool forceNew, bool basicConstraintsCA)
        {
            hostName = hostName ?? _dnsHandler.FindDnsMachineForLocalhost();
            if (forceNew || !IsCACorrectlySetup())
            {
                _files.Save(CertKind.Root, CertificateFiles.Create(rootName ?? hostName + "-CA", null, basicConstraintsCA, null));
            }
            var root = _files.Load(CertKind.Root);
            if (!CertificateFiles.IsValid(_files.Load(CertKind.Service), root))
            {
                GenerateAndInstallServerCertificateForHost(hostName, true);
            }
            if (!CertificateFiles.IsValid(_files.Load(CertKind.Client), root))
            {
                _files.Save(CertKind.Client, Issue(ClientName, null));
            }
            if (!CertificateFiles.IsValid(_files.Load(CertKind.ServiceCluster), root))
            {
                InstallServiceClusterCertificate();
            }
            if (!File.Exists(_files.SecretsKeyPath))
            {
                var key = new byte[32];
                using (var random = RandomNumberGenerator.Create())
                {
                    random.GetBytes(key);
                }
                File.WriteAllBytes(_files.SecretsKeyPath, key);
            }
        }

        public void InstallClientCertificate(IOwnedDotNetCert certificate)
        {
            _files.Save(CertKind.Client, certificate.Certificate);
        }

        public void InstallServiceClusterCertificate()
        {
            _files.Save(CertKind.ServiceCluster, Issue(ServiceClusterName, null));
        }

        public IDictionary<string, CertPair> GenerateNewSecuritySetup(IEnumerable<string> hostNames)
        {
            return hostNames.Distinct().ToDictionary(host => host,
                host => new CertPair(new DotNetCert(Issue(ClientName, null)), new DotNetCert(Issue(host, host))));
        }

        public void GenerateAndInstallServerCertificateForHost(string hostName, bool install)
        {
            var certificate = Issue(hostName, hostName);
            if (install)
            {
                _files.Save(CertKind.Service, certificate);
            }
        }

        public CertPackage WrapCertData(CertPackage.Data certData)
        {
            return new CertPackage(certData);
        }

        /// <summary>Installs an unlocked package: its root, service, client and (when it holds one) cluster certificates.</summary>
        public void InstallCertPackage(CertPackage certPackage)
        {
            _files.Save(CertKind.Root, certPackage.Root);
            _files.Save(CertKind.Service, certPackage.Server);
            _files.Save(CertKind.Client, certPackage.Client);
            if (certPackage.ServiceCluster != null)
            {
                _files.Save(CertKind.ServiceCluster, certPackage.ServiceCluster);
            }
        }

        private X509Certificate2 Issue(string subject, string dnsName)
        {
            var root = _files.Load(CertKind.Root);
            if (root == null || !root.HasPrivateKey)
                throw new CryptographicException("This node's root certificate cannot issue certificates (it holds no private key)");
            return CertificateFiles.Create(subject, root.Certificate, false, dnsName);
        }
    }
}
