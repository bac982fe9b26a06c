/*
 * Checks license service responses against an RSA public key loaded once from an embedded PEM
 * resource. Validate first requires the request id header to equal the id that was sent. It then
 * verifies a SHA-256withRSA signature, taken as base64 from the signature header, over the UTF-8
 * bytes of that id followed by the UTF-8 bytes of the body. Either failure throws
 * LicenseClientException naming the verb and path.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Garvovex.Sense.Common.Communication.REST.Client;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;

namespace Repository.Core.Licensing.LicenseServer
{
    public class LicenseResponseValidator : ILicenseResponseValidator
    {
        private readonly RsaKeyParameters _pubKey;

        public LicenseResponseValidator()
        {
            using (var stringReader = new StringReader(Assembly.GetExecutingAssembly()
                       .GetEmbeddedResource(Format.AsInvariant($"Licensing.Keys.publickey4.pem"))))
            {
                // The cast throws InvalidCastException if the PEM holds anything other than RSA
                // key parameters.
                _pubKey = (RsaKeyParameters) new PemReader(stringReader).ReadObject();
            }
        }

        public void Validate(string verb, string path, string requestId, IRestResponse response,
            string responseString)
        {
            var signature = response.Headers[LicenseServiceHeaders.Signature];
            var responseRequestId = response.Headers[LicenseServiceHeaders.RequestId];

            // The match is ordinal and case-sensitive. A missing header gives null, which fails
            // against any non-null id that was sent.
            if (!string.Equals(requestId, responseRequestId, StringComparison.Ordinal))
            {
                throw new LicenseClientException(
                    Format.AsInvariant($"The request id of the request and response did not match. ({verb} {path})"));
            }

            // The order must be id first and body second. An id of "ab" and a body of "{}" are
            // signed as the four bytes of "ab{}".
            var bytes = Concatenate(Encoding.UTF8.GetBytes(responseRequestId), Encoding.UTF8.GetBytes(responseString));
            var verifCip = SignerUtilities.GetSigner("SHA-256withRSA");
            // False selects verify mode, which takes the public key.
            verifCip.Init(false, _pubKey);
            verifCip.BlockUpdate(bytes, 0, bytes.Length);

            // A malformed or missing signature header makes FromBase64String throw its own
            // exception rather than LicenseClientException.
            if (!verifCip.VerifySignature(Convert.FromBase64String(signature)))
            {
                throw new LicenseClientException(
                    Format.AsInvariant($"The signature of the license server response was invalid. ({verb} {path})"));
            }
        }

        public static byte[] Concatenate(byte[] first, byte[] second)
        {
            // A null second array counts as empty; first must not be null. Lengths 3 and 4 give 7
            // bytes, with second copied starting at offset 3.
            second = second ?? new byte[0];
            var ret = new byte[first.Length + second.Length];
            Buffer.BlockCopy(first, 0, ret, 0, first.Length);
            Buffer.BlockCopy(second, 0, ret, first.Length, second.Length);
            return ret;
        }
    }
}
