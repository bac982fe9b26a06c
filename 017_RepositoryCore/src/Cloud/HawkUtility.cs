using System;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

namespace Repository.Core.Cloud
{
    /// <summary>
    /// Builds Hawk header authentication from the id, a timestamp, a nonce and a keyed-hash MAC
    /// over a fixed normalized string.
    /// </summary>
    public static class HawkUtility
    {
        private const String RandomSource = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

        /// <summary>
        /// Adds an Hawk Authorization header to the HTTP request message.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <param name="credential">Credential.</param>
        /// <param name="ts">Ts.</param>
        /// <param name="nonce">Nonce.</param>
        public static void SignRequest(this HttpRequestMessage request, HawkCredential credential, DateTime? ts = null, String nonce = null)
        {
            // An explicit Host header wins. Otherwise the URI host is used, with the port appended
            // unless it is 80, so 443 gives "host:443". CalculateMac strips the port again and
            // signs uri.Port instead.
            var host = request.Headers.Host ?? request.RequestUri.Host + (request.RequestUri.Port != 80 ? ":" + request.RequestUri.Port : "");
            var header = GetAuthorizationHeader(host, request.Method.ToString(), request.RequestUri, credential, ts, nonce);
            request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Hawk", header);
        }

        /// <summary>
        /// Gets the Hawk authorization header string.
        /// </summary>
        /// <returns>The authorization header.</returns>
        /// <param name="host">Host.</param>
        /// <param name="method">Method.</param>
        /// <param name="uri">URI.</param>
        /// <param name="credential">Credential.</param>
        /// <param name="ts">Ts.</param>
        /// <param name="nonce">Nonce.</param>
        public static String GetAuthorizationHeader(String host, String method, Uri uri, HawkCredential credential, DateTime? ts = null, String nonce = null)
        {
            if (String.IsNullOrEmpty(host))
            {
                throw new ArgumentException("The host can not be null or empty");
            }
            if (String.IsNullOrEmpty(method))
            {
                throw new ArgumentException("The method can not be null or empty");
            }
            if (credential == null)
            {
                throw new ArgumentNullException("credential");
            }

            // When no nonce is given, a 6-character one is generated.
            if (String.IsNullOrEmpty(nonce))
            {
                nonce = GetRandomString(6);
            }
            // Whole seconds since 1970 UTC. For example, 1970-01-01T00:01:40Z gives "100". The
            // invariant culture keeps the digits the same on every machine.
            var timestamp = (Int32) Math.Floor(ConvertToUnixTimestamp(ts ?? DateTime.UtcNow));
            var timestampString = timestamp.ToString(CultureInfo.InvariantCulture);

            var mac = CalculateMac(host, method, uri, timestampString, nonce, credential);
            // Construct the header, quoting the id, timestamp, nonce and mac
            var header = String.Format(CultureInfo.InvariantCulture, "id=\"{0}\", ts=\"{1}\", nonce=\"{2}\", mac=\"{3}\"",
                credential.Id, timestampString, nonce, mac);
            return header;
        }

        /// <summary>
        /// Gets a random string.
        /// </summary>
        /// <returns>The random string.</returns>
        /// <param name="size">Size.</param>
        public static String GetRandomString(Int32 size)
        {
            var builder = new StringBuilder();
            using (var random = RandomNumberGenerator.Create())
            {
                var buffer = new Byte[4];
                for (Int32 i = 0; i < size; i++)
                {
                    random.GetBytes(buffer);
                    // Four random bytes per character, reduced modulo 62, the length of
                    // RandomSource.
                    builder.Append(RandomSource[(Int32)(BitConverter.ToUInt32(buffer, 0) % (UInt32)RandomSource.Length)]);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Converts a Date to UNIX timestamp.
        /// </summary>
        /// <returns>The to UNIX timestamp.</returns>
        /// <param name="date">Date.</param>
        public static Double ConvertToUnixTimestamp(DateTime date)
        {
            // ToUniversalTime first converts local or unspecified dates, so DateTime.Now and
            // DateTime.UtcNow give the same timestamp.
            var origin = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            var diff = date.ToUniversalTime() - origin;
            return Math.Floor(diff.TotalSeconds);
        }

        /// <summary>
        /// Calculates the MAC.
        /// </summary>
        /// <returns>The MAC.</returns>
        /// <param name="host">Host.</param>
        /// <param name="method">Method.</param>
        /// <param name="uri">Uri.</param>
        /// <param name="ts">Ts.</param>
        /// <param name="nonce">Nonce.</param>
        /// <param name="credential">Credential.</param>
        public static String CalculateMac(String host, String method, Uri uri, String ts, String nonce, HawkCredential credential)
        {
            var hash = new Byte[0];
            using (var hashAlgorithm = GetHashAlgorithm(credential.Algorithm))
            {
                // The HMAC key is the UTF-8 bytes of credential.Key, which must not be null.
                hashAlgorithm.Key = Encoding.UTF8.GetBytes(credential.Key);

                // Normalize host
                var normalizedHost = host.IndexOf(':') > 0 ? host.Substring(0, host.IndexOf(':')) : host;
                // Normalize string according to Hawk spec
                var normalizedString = "hawk.1.header\n" + ts + "\n" + nonce + "\n" + method.ToUpperInvariant() + "\n" +
                    uri.PathAndQuery + "\n" + normalizedHost + "\n" + uri.Port + "\n" + /* ext */ "\n" + /* hash - currently not used but needed as the 8th line */"\n" + /*app*/ "\n";
                // Any change to field order, case or newlines changes the MAC. PathAndQuery
                // includes the query built by the client, including feature.
                var normalizedStringBytes = Encoding.UTF8.GetBytes(normalizedString);
                // Calculate MAC
                hash = hashAlgorithm.ComputeHash(normalizedStringBytes);
            }
            // Sent as base64, which is 44 characters for SHA-256 and 28 for SHA-1.
            return Convert.ToBase64String(hash);
        }

        /// <summary>
        /// The comparison ignores case, so the default "SHA256" matches.
        /// </summary>
        private static HMAC GetHashAlgorithm(String algorithm)
        {
            if (algorithm.Equals("sha1", StringComparison.InvariantCultureIgnoreCase)) return new HMACSHA1();
            if (algorithm.Equals("sha256", StringComparison.InvariantCultureIgnoreCase)) return new HMACSHA256();
            throw new Exception("Not supported algorithm");
        }
    }
}
