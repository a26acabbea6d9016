/*
 * Decrypts byte arrays into UTF-8 text with a Rijndael cipher that uses 256-bit blocks, CBC mode
 * and ISO 10126 padding. The constructor derives the 256-bit key by hashing a fixed seed with
 * SHA-256 and sets a fixed IV, so every instance decrypts the same input to the same text. Decrypt
 * may only be called before Dispose, which releases both algorithm objects and sets them to null.
 */
namespace Pos.Compatibility
{
    using System;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Defines an Rijndael 256 bit encryption method and Sha256 hash algorithm
    /// specific to this application.
    /// </summary>
    internal class RijndaelEncryptor : IDisposable
    {
        #region Static Fields

        private static readonly byte[] _iv = {
                0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                0x00, 0x00, 0x00, 0x00, 0x00
        };

        private static readonly byte[] _keySeed = {
                0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                0x00, 0x00, 0x00, 0x00, 0x00
        };
        #endregion

        #region Private Fields

        private RijndaelManaged _encrypt = new RijndaelManaged();

        private SHA256Managed _hash = new SHA256Managed();

        #endregion

        #region Constructors

        internal RijndaelEncryptor()
        {
            // KeySize is set before Key, and BlockSize before IV, because assigning a size clears
            // the matching key or IV; reversing either pair would discard the value just assigned.
            _encrypt.KeySize = 256;
            // A SHA-256 digest is always 32 bytes, which matches the 256-bit key size set above.
            _encrypt.Key = _hash.ComputeHash(_keySeed);
            _encrypt.BlockSize = 256;
            _encrypt.Padding = PaddingMode.ISO10126;
            _encrypt.Mode = CipherMode.CBC;
            // The IV array must hold 32 bytes to match the 256-bit block size.
            _encrypt.IV = _iv;
        }

        #endregion

        #region Public Methods

        public string Decrypt(byte[] cipher)
        {
            if (cipher == null)
                return null;

            // A new decryptor is built on each call. Input whose length is not a whole number of
            // 32-byte blocks, or whose padding cannot be removed, throws CryptographicException.
            var decrypted = _encrypt.CreateDecryptor().TransformFinalBlock(cipher, 0, cipher.Length);

            if (decrypted == null)
                return null;

            return Encoding.UTF8.GetString(decrypted, 0, decrypted.Length);
        }

        public void Dispose()
        {
            if (_encrypt != null)
            {
                _encrypt.Dispose();
                // Setting the field to null after disposal makes a second Dispose call do nothing.
                _encrypt = null;
            }

            if (_hash != null)
            {
                _hash.Dispose();
                _hash = null;
            }
        }

        #endregion
    }
}
