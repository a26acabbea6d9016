/*
 * Local storage for the terminal encryption key, which is saved and read back as raw bytes.
 */
namespace Pos.Register.Service
{
    public interface ITerminalEncryptionKeyLocalStorage
    {
        byte[] GetKey();
        void SaveKey(byte[] key);
    }
}
