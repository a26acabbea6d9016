using System.IO;

namespace Syrator.InStore.Logging.Persistence
{
    /// <summary>
    /// Interface that facilitates Compression and Decompression of a Stream
    /// </summary>
    public interface ICompressor
    {
        /// <summary>
        /// Compresses the input stream
        /// </summary>
        /// <param name="inputStream">The original data</param>
        /// <returns>Compressed stream</returns>
        Stream Compress(Stream inputStream);

        /// <summary>
        /// Decompresses the input stream
        /// </summary>
        /// <param name="inputStream">Compressed stream</param>
        /// <returns>Decompressed stream</returns>
        Stream Decompress(Stream inputStream);
    }
}
