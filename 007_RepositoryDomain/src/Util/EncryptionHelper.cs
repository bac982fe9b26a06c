/*
 * Encrypts and decrypts values with the secrets crypto key from ISecuritySetup, offering string
 * results as base64 text and raw byte results. State lives in static fields set by the
 * constructor, so an instance must be constructed before any static method is called. Each
 * construction replaces those fields for all callers. Decrypt(string) caches its results
 * process-wide, keyed by the base64 input, and no entry is ever removed.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;
using Repository.Domain.Model.Interfaces;

using Garvovex.Sense.Common.Security.Cryptography;
using Garvovex.Sense.Common.Security;
using Garvovex.Sense.Logging;

namespace Repository.Domain.Util
{
    public partial class EncryptionHelper : IEncryptionHelper
    {
        /// <summary>
        /// Shared empty array substituted for null byte input and returned for null base64 text.
        /// </summary>
        private static readonly byte[] _emptyByteArray = new byte[0];

        /// <summary>
        /// Type handed to the log manager as the logger's source.
        /// </summary>
        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;

        private static ISecuritySetup _securitySetup;
        private static IQSLog _log;
        /// <summary>
        /// Decrypted text keyed by its base64 ciphertext; repeated decryptions of the same string
        /// are served from here.
        /// </summary>
        private static ConcurrentDictionary<string, string> _decryptedPassword = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// Both arguments are required; the values are written to static fields and so affect every
        /// caller of the static methods.
        /// </summary>
        public EncryptionHelper(ISecuritySetup securitySetup, IQSLogManager logManager)
        {
            if (securitySetup == null) throw new ArgumentNullException("securitySetup");
            if (logManager == null) throw new ArgumentNullException("logManager");

            _securitySetup = securitySetup;
            _log = logManager.GetLogger(Facility.Authorization, _declaringType);
        }

        /// <summary>
        /// Throws until a constructor has run and the setup exposes a crypto key.
        /// </summary>
        private static void VerifyInitiated()
        {
            if (_securitySetup == null)
            {
                throw new InvalidOperationException("EncryptionHelper has not been initiated");
            }

            if (_securitySetup.SecretsCryptoKey == null)
            {
                throw new InvalidOperationException("Crypto key not available");
            }
        }

        public static string Encrypt(string text)
        {
            // Null is encrypted as the empty string, so Encrypt(null) returns base64 ciphertext
            // rather than null.
            return Convert.ToBase64String(EncryptAsBytes(text ?? string.Empty));
        }

        public static string Encrypt(byte[] bytes)
        {
            return Convert.ToBase64String(EncryptAsBytes(bytes ?? _emptyByteArray));
        }

        public static byte[] EncryptAsBytes(string text)
        {
            VerifyInitiated();

            return _securitySetup.SecretsCryptoKey.Encrypt(text ?? string.Empty);
        }

        public static byte[] EncryptAsBytes(byte[] bytes)
        {
            VerifyInitiated();

            return _securitySetup.SecretsCryptoKey.EncryptFromBytes(bytes ?? _emptyByteArray);
        }

        public static string Decrypt(string text)
        {
            if (text == null)
            {
                return string.Empty;
            }

            // TryAdd ignores a key that another thread has just added, so concurrent first
            // decryptions of the same text keep whichever result was stored first.
            if (!_decryptedPassword.TryGetValue(text, out var result))
            {
                // FromBase64String throws FormatException for text that is not valid base64, and
                // nothing is cached in that case.
                result = Decrypt(Convert.FromBase64String(text));

                _decryptedPassword.TryAdd(text, result);
            }

            return result;
        }

        public static byte[] DecryptAsBytes(string text)
        {
            if (text == null)
            {
                // Null gives an empty array rather than an exception.
                return _emptyByteArray;
            }

            return DecryptAsBytes(Convert.FromBase64String(text));
        }


        /// <summary>
        /// Runs the given decryption and returns emptyResult for null input or a SecurityException;
        /// VerifyInitiated runs before the null check, so an uninitialised helper throws even for
        /// null input.
        /// </summary>
        private static T TryDecryptTo<T>(byte[] encryptedBytes, T emptyResult, Func<byte[], T> decryptToT)
        {
            VerifyInitiated();
            if (encryptedBytes == null)
            {
                return emptyResult;
            }

            try
            {
                return decryptToT(encryptedBytes);
            }
            catch (System.Security.SecurityException e)
            {
                // The caller receives emptyResult, and the error is logged with the exception.
                _log.Error("Not possible to decrypt encrypted string in database; this is probably due to the secrets key on server certificate has been changed and the old database value hasn't; sending back empty result and leaving the value unchanged in database", e);
                return emptyResult;
            }
        }
    }
}
