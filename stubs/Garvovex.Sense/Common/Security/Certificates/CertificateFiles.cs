// Stand-in for the maker's certificate stores: the node's certificates (root, service, client, service cluster) are
// kept as PKCS#12 files in the Certificates folder under the system root; the root is also added to the user's trusted
// roots so that chains to it validate. Certificates are made with BouncyCastle.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Garvovex.Sense.Communication.Security.Certificates;
using Garvovex.Sense.IO;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using BcCertificate = Org.BouncyCastle.X509.X509Certificate;

namespace Garvovex.Sense.Common.Security.Certificates
{
    public enum CertKind
    {
        Root,
        Service,
        Client,
        ServiceCluster
    }

    public class CertificateFiles
    {
        private static readonly SecureRandom Random = new SecureRandom();

        public CertificateFiles(ISystemFolderInformation systemFolderInformation)
        {
            Folder = Path.Combine(systemFolderInformation.GetSystemRootFolder(), "Certificates");
        }

        public string Folder { get; }

        public string PathOf(CertKind kind) => Path.Combine(Folder, kind.ToString().ToLowerInvariant() + ".pfx");

        public IOwnedDotNetCert Load(CertKind kind)
        {
            var path = PathOf(kind);
            return File.Exists(path) ? new DotNetCert(new X509Certificate2(path, string.Empty, X509KeyStorageFlags.Exportable)) : null;
        }

        public void Save(CertKind kind, X509Certificate2 certificate)
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllBytes(PathOf(kind), ToPkcs12(certificate));
            if (kind == CertKind.Root)
            {
                using (var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser))
                {
                    store.Open(OpenFlags.ReadWrite);
                    store.Add(new X509Certificate2(certificate.RawData));
                }
            }
        }

        /// <summary>
        /// The certificate and its private key as PKCS#12 with an empty password, written with BouncyCastle: Mono's own
        /// export now and then leaves the key out.
        /// </summary>
        public static byte[] ToPkcs12(X509Certificate2 certificate) =>
            ToPkcs12(certificate.Subject, DotNetUtilities.FromX509Certificate(certificate),
                certificate.HasPrivateKey ? DotNetUtilities.GetRsaKeyPair((RSA)certificate.PrivateKey).Private : null);

        private static byte[] ToPkcs12(string alias, BcCertificate certificate, AsymmetricKeyParameter privateKey)
        {
            var store = new Pkcs12StoreBuilder().Build();
            var entry = new X509CertificateEntry(certificate);
            if (privateKey != null)
                store.SetKeyEntry(alias, new AsymmetricKeyEntry(privateKey), new[] { entry });
            else
                store.SetCertificateEntry(alias, entry);
            using (var pfx = new MemoryStream())
            {
                store.Save(pfx, new char[0], Random);
                return pfx.ToArray();
            }
        }

        /// <summary>A self-signed root (issuer null) or a certificate for subject issued by the root.</summary>
        public static X509Certificate2 Create(string subject, X509Certificate2 issuer, bool basicConstraintsCA, string dnsName)
        {
            var generator = new RsaKeyPairGenerator();
            generator.Init(new KeyGenerationParameters(Random, 2048));
            // A key whose private exponent or CRT values are a byte shorter than the modulus or its halves is drawn again:
            // Mono pads them with zeros to that length and its TLS layer refuses the padded key, so a port bound to such a
            // certificate drops every handshake.
            AsymmetricCipherKeyPair keys;
            RsaPrivateCrtKeyParameters key;
            do
            {
                keys = generator.GenerateKeyPair();
                key = (RsaPrivateCrtKeyParameters)keys.Private;
            }
            while (key.Exponent.BitLength <= 2040 || key.DP.BitLength <= 1016 || key.DQ.BitLength <= 1016 || key.QInv.BitLength <= 1016);
            var certificateGenerator = new X509V3CertificateGenerator();
            certificateGenerator.SetSerialNumber(BigInteger.ProbablePrime(120, Random));
            certificateGenerator.SetSubjectDN(new X509Name("CN=" + subject));
            certificateGenerator.SetIssuerDN(issuer == null ? new X509Name("CN=" + subject) : DotNetUtilities.FromX509Certificate(issuer).SubjectDN);
            certificateGenerator.SetNotBefore(DateTime.UtcNow.AddDays(-2));
            certificateGenerator.SetNotAfter(DateTime.UtcNow.AddYears(10));
            certificateGenerator.SetPublicKey(keys.Public);
            if (issuer == null)
            {
                certificateGenerator.AddExtension(X509Extensions.BasicConstraints, true, new BasicConstraints(basicConstraintsCA));
            }
            if (dnsName != null)
            {
                certificateGenerator.AddExtension(X509Extensions.SubjectAlternativeName, false, new GeneralNames(new GeneralName(GeneralName.DnsName, dnsName)));
            }
            var signingKey = issuer == null ? keys.Private : DotNetUtilities.GetRsaKeyPair((RSA)issuer.PrivateKey).Private;
            BcCertificate certificate = certificateGenerator.Generate(new Asn1SignatureFactory("SHA256WithRSA", signingKey, Random));
            return new X509Certificate2(ToPkcs12(subject, certificate, keys.Private), string.Empty, X509KeyStorageFlags.Exportable);
        }

        /// <summary>Within its dates and, unless it is the root, signed by the root.</summary>
        public static bool IsValid(IDotNetCert certificate, IDotNetCert root)
        {
            if (certificate?.Certificate == null || root?.Certificate == null)
                return false;
            var now = DateTime.Now;
            if (certificate.Certificate.NotBefore > now || certificate.Certificate.NotAfter < now)
                return false;
            try
            {
                DotNetUtilities.FromX509Certificate(certificate.Certificate).Verify(DotNetUtilities.FromX509Certificate(root.Certificate).GetPublicKey());
                return true;
            }
            catch (GeneralSecurityException)
            {
                return false;
            }
        }
    }
}
