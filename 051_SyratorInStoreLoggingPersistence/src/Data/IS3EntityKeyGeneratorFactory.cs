namespace Syrator.InStore.Logging.Persistence.Data
{
    /// <summary>
    /// Factory for obtaining an instance of IS3EntityKeyGenerator
    /// </summary>
    public interface IS3EntityKeyGeneratorFactory
    {
        /// <summary>
        /// Create a key generator.
        /// </summary>
        /// <returns>An instance of IS3EntityKeyGenerator</returns>
        IS3EntityKeyGenerator Create();
    }
}
