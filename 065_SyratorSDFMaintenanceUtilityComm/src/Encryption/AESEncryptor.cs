/*
 * Wraps AES with a key and IV fixed at construction, turning bytes or UTF-8 strings into
 * ciphertext and back. The string methods convert UTF-8 and delegate to the byte methods, and each
 * call builds and disposes its own provider.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Syrator.SDFMaintenanceUtility.Common.Encryption
{
    public class AESEncryptor : IEncryptor
    {
        private readonly byte[] _iv;
        private readonly byte[] _key;

        public AESEncryptor(byte[] iv, byte[] key)
        {
            _iv = iv ?? throw new ArgumentNullException(nameof(iv));
            _key = key ?? throw new ArgumentNullException(nameof(key));
        }

        public byte[] DecryptBytes(byte[] cipher)
        {
            // The provider's default CBC mode with PKCS7 padding applies, so a 20-byte input
            // becomes 32 bytes and decryption needs the same key and IV. A key that is not 16, 24
            // or 32 bytes, or an IV that is not 16 bytes, throws when assigned.
            using (var provider = new AesCryptoServiceProvider
            {
                Key = _key,
                IV = _iv
            })
            {
                var decryptor = provider.CreateDecryptor();
                return decryptor.TransformFinalBlock(cipher, 0, cipher.Length);
            }
        }

        public string DecryptString(byte[] cipher)
        {
            var plainBytes = DecryptBytes(cipher);
            return Encoding.UTF8.GetString(plainBytes, 0, plainBytes.Length);
        }

        public byte[] EncryptBytes(byte[] plain)
        {
            using (var provider = new AesCryptoServiceProvider
            {
                Key = _key,
                IV = _iv
            })
            {
                var encryptor = provider.CreateEncryptor();
                return encryptor.TransformFinalBlock(plain, 0, plain.Length);
            }
        }

        public byte[] EncryptString(string plain)
        {
            var plainBytes = Encoding.UTF8.GetBytes(plain);
            return EncryptBytes(plainBytes);
        }
    }
}
