namespace Repository.Domain.Util
{
    public partial class EncryptionHelper
    {
        /// <summary>
        /// A value that the current secrets key cannot decrypt gives the empty string (logged).
        /// </summary>
        public static string Decrypt(byte[] encryptedBytes)
        {
            return TryDecryptTo(encryptedBytes, string.Empty, bytes => _securitySetup.SecretsCryptoKey.Decrypt(bytes));
        }

        public static byte[] DecryptAsBytes(byte[] encryptedBytes)
        {
            return TryDecryptTo(encryptedBytes, _emptyByteArray, bytes => _securitySetup.SecretsCryptoKey.DecryptToBytes(bytes));
        }
    }
}
