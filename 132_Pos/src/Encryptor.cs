using System;
using System.Security.Cryptography;
using System.Text;

namespace Pos
{
    /// <summary>
    /// Salted SHA-256 hashes of employee PINs and in-store hub tokens: SHA256(salt || UTF-8 text),
    /// as Syrator.Security.Cryptography.Encryptor.HashString makes them; and the AES encryption of
    /// the card and account data the state and settings keep (Syrator.Security.Cryptography.Encryptor
    /// with the fixed IV and key seed of this application, given like those of
    /// Compatibility.RijndaelEncryptor).
    /// </summary>
    public static class Encryptor
    {
        private const int SaltLength = 32;

        private static readonly byte[] _iv = new byte[16];

        private static readonly byte[] _keySeed = new byte[32];

        /// <summary>The UTF-8 text encrypted; null stays null.</summary>
        public static byte[] Encrypt(string plain)
        {
            if (plain == null)
            {
                return null;
            }

            using (var encryptor = new Syrator.Security.Cryptography.Encryptor(_iv, _keySeed))
            {
                return encryptor.EncryptString(plain);
            }
        }

        /// <summary>The text back from <see cref="Encrypt"/>; null stays null.</summary>
        public static string Decrypt(byte[] cipher)
        {
            if (cipher == null)
            {
                return null;
            }

            using (var encryptor = new Syrator.Security.Cryptography.Encryptor(_iv, _keySeed))
            {
                return encryptor.DecryptString(cipher);
            }
        }

        public static byte[] GenerateSalt()
        {
            var salt = new byte[SaltLength];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(salt);
            }
            return salt;
        }

        public static byte[] Hash(string plain, byte[] salt)
        {
            var text = Encoding.UTF8.GetBytes(plain);
            var buffer = new byte[(salt?.Length ?? 0) + text.Length];
            salt?.CopyTo(buffer, 0);
            text.CopyTo(buffer, salt?.Length ?? 0);
            using (var sha = SHA256.Create())
            {
                return sha.ComputeHash(buffer);
            }
        }
    }
}
