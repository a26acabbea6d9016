namespace Syrator.SDFMaintenanceUtility.Core.Encryption
{
    /// <summary>
    /// Random key generator generates a random keys for encryption.
    /// </summary>
    public interface IRandomKeyGenerator
    {
        /// <summary>
        /// Generates an array of random bytes of the given size.
        /// </summary>
        /// <param name="size">The size of the key in bytes.</param>
        /// <returns>A key made up of random bytes to be used for encryption.</returns>
        byte[] Generate(int size);
    }
}
