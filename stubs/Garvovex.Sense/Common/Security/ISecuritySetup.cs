// Stand-in for the maker's Garvovex.Sense.Common.Security.ISecuritySetup: the node's certificate
// and key setup, and the key that protects stored secrets.
using System.Collections.Generic;
using Garvovex.Sense.Common.Security.Certificates;
using Garvovex.Sense.Common.Security.Cryptography;

namespace Garvovex.Sense.Common.Security
{
    public interface ISecuritySetup
    {
        /// <summary>Key for secrets stored in the database, derived from the service cluster certificate's private key;
        /// null while there is none.</summary>
        CryptoKey SecretsCryptoKey { get; }

        bool IsCACorrectlySetup();

        /// <summary>Makes the root (unless a valid one is there and forceNew is false) and the node's service, client and
        /// service cluster certificates that are missing or not valid; names default to this host.</summary>
        void SetupCA(string rootName, string hostName, bool forceNew, bool basicConstraintsCA);

        void InstallClientCertificate(global::Garvovex.Sense.Communication.Security.Certificates.IOwnedDotNetCert certificate);

        void InstallServiceClusterCertificate();

        IDictionary<string, CertPair> GenerateNewSecuritySetup(IEnumerable<string> hostNames);

        void GenerateAndInstallServerCertificateForHost(string hostName, bool install);

        CertPackage WrapCertData(CertPackage.Data certData);

        void InstallCertPackage(CertPackage certPackage);
    }
}
