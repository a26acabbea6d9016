/*
 * Encrypts, decrypts and hashes data with AES-256 and SHA-256, deriving the AES key by hashing a
 * seed and using a caller-supplied IV. One SHA256 instance serves both key derivation and
 * HashBytes, and Dispose releases both algorithms.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Syrator.Security.Cryptography
{
    public class Encryptor : IDisposable
    {
        private const int SaltLength = 32;

        private AesManaged _encrypt= new AesManaged();
        private SHA256Managed _hash = new SHA256Managed();

        public Encryptor(byte[] iv, byte[] keySeed)
        {
            // KeySize is set before Key because changing the size discards any existing key; the
            // SHA-256 digest is exactly 32 bytes, matching 256 bits.
            _encrypt.KeySize = 256;
            _encrypt.Key = _hash.ComputeHash(keySeed);
            _encrypt.IV = iv;
        }

        public byte[] DecryptBytes(byte[] cipher)
        {
            // Each call creates a fresh transform, so every message starts from the configured IV;
            // a wrong key or damaged ciphertext makes TransformFinalBlock throw
            // CryptographicException.
            using (var decryptor = _encrypt.CreateDecryptor())
            {
                return decryptor.TransformFinalBlock(cipher, 0, cipher.Length);
            }
        }

        public string DecryptString(byte[] cipher)
        {
            byte[] plain = DecryptBytes(cipher);
            return plain == null ? null : Encoding.UTF8.GetString(plain, 0, plain.Length);
        }

        public void Dispose()
        {
            if (_encrypt != null)
            {
                _encrypt.Dispose();
                _encrypt = null;
            }

            if (_hash != null)
            {
                _hash.Dispose();
                _hash = null;
            }
        }

        public byte[] EncryptBytes(byte[] plain)
        {
            using (var encryptor = _encrypt.CreateEncryptor())
            {
                return encryptor.TransformFinalBlock(plain, 0, plain.Length);
            }
        }

        public byte[] EncryptString(string plain)
        {
            byte[] array = Encoding.UTF8.GetBytes(plain);
            return EncryptBytes(array);
        }

        public byte[] GenerateSalt()
        {
            var rngcsp = new RNGCryptoServiceProvider();
            byte[] salt = new byte[SaltLength];
            rngcsp.GetBytes(salt);
            return salt;
        }

        public byte[] HashBytes(byte[] plain, byte[] salt = null)
        {
            // A null or empty salt hashes plain alone; otherwise the salt and plain bytes are
            // joined by ArrayHelper.Concat before hashing.
            byte[] buffer = salt == null || salt.Length == 0 ? plain : ArrayHelper.Concat(salt, plain);
            return _hash.ComputeHash(buffer);
        }

        public byte[] HashString(string plain, string salt = null)
        {
            byte[] plainv = Encoding.UTF8.GetBytes(plain);
            // Both strings are hashed as UTF-8, and an empty salt string counts as no salt.
            byte[] saltv = string.IsNullOrEmpty(salt) ? null : Encoding.UTF8.GetBytes(salt);
            return HashBytes(plainv, saltv);
        }
    }
}
