// Stand-in for the maker's Garvovex.Sense.Common.Security.Certificates.CertPackage: the certificate
// package a node receives; Data holds its certificate parts.
namespace Garvovex.Sense.Common.Security.Certificates
{
    public class CertPackage
    {
        public class Data
        {
            public Data(byte[] client, byte[] server, byte[] serviceCluster, byte[] root)
            {
                Client = client;
                Server = server;
                ServiceCluster = serviceCluster;
                Root = root;
            }

            public byte[] Client { get; }
            public byte[] Server { get; }
            public byte[] ServiceCluster { get; }
            public byte[] Root { get; }
        }
    }
}
