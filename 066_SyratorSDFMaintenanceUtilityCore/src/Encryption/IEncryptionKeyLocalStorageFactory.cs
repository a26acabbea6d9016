using Syrator.SDFMaintenanceUtility.Common.Encryption;

namespace Syrator.SDFMaintenanceUtility.Core.Encryption
{
    /// <summary>
    /// Lets each export choose its key file at call time.
    /// </summary>
    public interface IEncryptionKeyLocalStorageFactory
    {
        /// <summary>
        /// Create an EncryptionKeyLocalStorage to provide encryption keys.
        /// </summary>
        /// <param name="keyFile">Path of the encryption key file</param>
        /// <returns>An encryption provider</returns>
        IEncryptionKeyProvider Create(string keyFile);
    }
}
