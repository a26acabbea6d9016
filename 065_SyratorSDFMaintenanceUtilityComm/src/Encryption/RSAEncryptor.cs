/*
 * Encrypts and decrypts with RSA using a key imported from a CSP blob on every call. The string
 * methods wrap the byte methods with UTF-8 conversion.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Syrator.SDFMaintenanceUtility.Common.Encryption
{
    public class RSAEncryptor : IEncryptor
    {
        private readonly byte[] _key;

        public RSAEncryptor(byte[] key)
        {
            _key = key ?? throw new ArgumentNullException(nameof(key));
        }

        public byte[] DecryptBytes(byte[] cipher)
        {
            using (var provider = new RSACryptoServiceProvider())
            {
                provider.ImportCspBlob(_key);
                // Passing true selects OAEP padding, so decryption needs a blob holding the
                // private key and ciphertext made with OAEP.
                return provider.Decrypt(cipher, true);
            }
        }

        public string DecryptString(byte[] cipher)
        {
            var plainBytes = DecryptBytes(cipher);
            return Encoding.UTF8.GetString(plainBytes, 0, plainBytes.Length);
        }

        public byte[] EncryptBytes(byte[] plain)
        {
            using (var provider = new RSACryptoServiceProvider())
            {
                provider.ImportCspBlob(_key);
                // OAEP limits input size, so with a 2048-bit key at most 214 bytes fit and longer
                // input throws.
                return provider.Encrypt(plain, true);
            }
        }

        public byte[] EncryptString(string plain)
        {
            var plainBytes = Encoding.UTF8.GetBytes(plain);
            return EncryptBytes(plainBytes);
        }
    }
}
