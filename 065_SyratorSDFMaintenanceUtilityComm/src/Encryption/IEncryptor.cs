/*
 * Contract for encrypting and decrypting byte arrays and strings, with ciphertext always as bytes.
 */
namespace Syrator.SDFMaintenanceUtility.Common.Encryption
{
    public interface IEncryptor
    {
        byte[] DecryptBytes(byte[] cipher);
        string DecryptString(byte[] cipher);
        byte[] EncryptBytes(byte[] plain);
        byte[] EncryptString(string plain);
    }
}
