/*
 * Contract for creating AES or RSA encryptors from supplied key material.
 */
namespace Syrator.SDFMaintenanceUtility.Common.Encryption
{
    public interface IEncryptorFactory
    {
        IEncryptor CreateAESEncryptor(byte[] iv, byte[] key);
        IEncryptor CreateRSAEncryptor(byte[] key);
    }
}
