/*
 * One call that makes sure a terminal encryption key exists.
 */
namespace Pos.Register.Service
{
    public interface ITerminalEncryptionKeyService
    {
        void EnsureTerminalEncryptionKeyExists();
    }
}
