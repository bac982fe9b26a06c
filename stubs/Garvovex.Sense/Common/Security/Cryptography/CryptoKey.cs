// Stand-in for the maker's secrets key (Garvovex.Sense.Common.Security.Cryptography): encrypts and
// decrypts stored secrets with AES-256-CBC under the key it is given; the random IV leads the cipher text.
using System;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace Garvovex.Sense.Common.Security.Cryptography
{
    public class CryptoKey
    {
        private readonly byte[] _key;

        public CryptoKey(byte[] key)
        {
            if (key == null || key.Length != 32) throw new ArgumentException("A 256-bit key is required", nameof(key));
            _key = (byte[])key.Clone();
        }

        public byte[] Encrypt(string text) => EncryptFromBytes(Encoding.UTF8.GetBytes(text));

        public byte[] EncryptFromBytes(byte[] bytes)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = _key;
                aes.GenerateIV();
                using (var encryptor = aes.CreateEncryptor())
                using (var output = new MemoryStream())
                {
                    output.Write(aes.IV, 0, aes.IV.Length);
                    var cipher = encryptor.TransformFinalBlock(bytes, 0, bytes.Length);
                    output.Write(cipher, 0, cipher.Length);
                    return output.ToArray();
                }
            }
        }

        public string Decrypt(byte[] encrypted) => Encoding.UTF8.GetString(DecryptToBytes(encrypted));

        /// <summary>Throws SecurityException when the data was not encrypted with this key.</summary>
        public byte[] DecryptToBytes(byte[] encrypted)
        {
            using (var aes = Aes.Create())
            {
                if (encrypted.Length < aes.BlockSize / 8 * 2) throw new SecurityException("Encrypted data is too short");
                aes.Key = _key;
                var iv = new byte[aes.BlockSize / 8];
                Array.Copy(encrypted, iv, iv.Length);
                aes.IV = iv;
                try
                {
                    using (var decryptor = aes.CreateDecryptor())
                    {
                        return decryptor.TransformFinalBlock(encrypted, iv.Length, encrypted.Length - iv.Length);
                    }
                }
                catch (CryptographicException e)
                {
                    throw new SecurityException("Data cannot be decrypted with this key", e);
                }
            }
        }
    }
}
