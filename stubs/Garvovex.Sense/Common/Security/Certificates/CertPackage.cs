// Stand-in for the maker's Garvovex.Sense.Common.Security.Certificates.CertPackage: the certificate
// package a node receives; Data holds its certificate parts, which the package's password opens.
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Garvovex.Sense.Communication.Security.Certificates;

namespace Garvovex.Sense.Common.Security.Certificates
{
    public class CertPackage
    {
        public CertPackage(Data certData)
        {
            CertData = certData;
        }

        public Data CertData { get; }

        public X509Certificate2 Root { get; private set; }
        public X509Certificate2 Server { get; private set; }
        public X509Certificate2 Client { get; private set; }
        public X509Certificate2 ServiceCluster { get; private set; }

        /// <summary>Opens the certificates with the password; false when it does not open them.</summary>
        public bool UnlockPackage(string password)
        {
            try
            {
                Root = Open(CertData.Root, password);
                Server = Open(CertData.Server, password);
                Client = Open(CertData.Client, password);
                ServiceCluster = Open(CertData.ServiceCluster, password);
                return Root != null && Server != null && Client != null;
            }
            catch (CryptographicException)
            {
                return false;
            }
        }

        private static X509Certificate2 Open(byte[] data, string password) =>
            data == null || data.Length == 0 ? null : new X509Certificate2(data, password, X509KeyStorageFlags.Exportable);

        /// <summary>Posted to the receiving node, which reads it as CertificatePackageData (the same member names).</summary>
        [DataContract]
        public class Data
        {
            public Data(byte[] client, byte[] server, byte[] serviceCluster, byte[] root)
            {
                Client = client;
                Server = server;
                ServiceCluster = serviceCluster;
                Root = root;
            }

            /// <summary>The certificates as PKCS#12 under the password; the root without its private key unless asked.</summary>
            public Data(string password, IOwnedDotNetCert root, IOwnedDotNetCert client, IOwnedDotNetCert server, IOwnedDotNetCert serviceCluster, bool includeRootPrivateKey)
                : this(Export(client, password), Export(server, password), Export(serviceCluster, password),
                    includeRootPrivateKey ? Export(root, password) : root.Certificate.Export(X509ContentType.Cert))
            {
            }

            private static byte[] Export(IOwnedDotNetCert certificate, string password) => certificate?.Certificate.Export(X509ContentType.Pkcs12, password);

            [DataMember(Name = "_expClnt")]
            public byte[] Client { get; }
            [DataMember(Name = "_expServ")]
            public byte[] Server { get; }
            [DataMember(Name = "_expServCluster")]
            public byte[] ServiceCluster { get; }
            [DataMember(Name = "_expRootPk")]
            public byte[] Root { get; }
        }
    }
}
