namespace Syrator.Hardware.PaymentDevice.VeriFonePoint
{
    using System;
    using System.Security.Cryptography;

    /// <summary>
    /// The key pair of one registration: its public key goes to the terminal (KEY of REGISTER),
    /// which returns the MAC key encrypted with it (MAC_KEY); only this instance can decrypt it.
    /// </summary>
    internal class CryptographicServiceProvider : IDisposable
    {
        private readonly RSACryptoServiceProvider _rsa = new RSACryptoServiceProvider(2048) { PersistKeyInCsp = false };

        /// <summary>
        /// The public key as its RSA key value XML.
        /// </summary>
        public string GetPublicKey()
        {
            return _rsa.ToXmlString(false);
        }

        public byte[] Decrypt(byte[] data)
        {
            return _rsa.Decrypt(data, false);
        }

        public void Dispose()
        {
            _rsa.Dispose();
        }
    }
}
