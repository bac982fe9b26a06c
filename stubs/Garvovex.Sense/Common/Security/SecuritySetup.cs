// Stand-in for the maker's Garvovex.Sense.Common.Security.SecuritySetup: sets up the node's certificate authority
// and certificates (kept by CertificateFiles), issues certificates for other nodes, installs received packages, and
// derives the secrets key from the service cluster certificate's private key (every node of a cluster holds that one).
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Garvovex.Sense.Common.Security.Certificates;
using Garvovex.Sense.Common.Security.Cryptography;
using Garvovex.Sense.Communication.Security.Certificates;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;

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

        /// <summary>SHA-256 of the service cluster certificate's private key (PKCS#8); null while there is none.</summary>
        public CryptoKey SecretsCryptoKey
        {
            get
            {
                var cluster = _files.Load(CertKind.ServiceCluster);
                if (cluster == null || !cluster.HasPrivateKey)
                    return null;
                var key = DotNetUtilities.GetRsaKeyPair((RSA)cluster.Certificate.PrivateKey).Private;
                using (var sha = SHA256.Create())
                    return new CryptoKey(sha.ComputeHash(PrivateKeyInfoFactory.CreatePrivateKeyInfo(key).GetDerEncoded()));
            }
        }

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
