using System;
using System.Security.Cryptography;
using System.Text;

namespace Pos
{
    /// <summary>
    /// Salted SHA-256 hashes of employee PINs and in-store hub tokens: SHA256(salt || UTF-8 text),
    /// as Syrator.Security.Cryptography.Encryptor.HashString makes them.
    /// </summary>
    public static class Encryptor
    {
        private const int SaltLength = 32;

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
