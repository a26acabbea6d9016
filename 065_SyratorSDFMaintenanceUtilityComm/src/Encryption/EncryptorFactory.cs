/*
 * Builds an AES encryptor from an IV and key, or an RSA encryptor from a key blob, behind
 * IEncryptor.
 */
namespace Syrator.SDFMaintenanceUtility.Common.Encryption
{
    public class EncryptorFactory : IEncryptorFactory
    {
        public IEncryptor CreateAESEncryptor(byte[] iv, byte[] key)
        {
            return new AESEncryptor(iv, key);
        }

        public IEncryptor CreateRSAEncryptor(byte[] key)
        {
            return new RSAEncryptor(key);
        }
    }
}
