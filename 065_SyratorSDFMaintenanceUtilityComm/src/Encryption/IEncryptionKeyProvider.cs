/*
 * Contract for a source that supplies key bytes on request.
 */
namespace Syrator.SDFMaintenanceUtility.Common.Encryption
{
    public interface IEncryptionKeyProvider
    {
        byte[] GetKey();
    }
}
