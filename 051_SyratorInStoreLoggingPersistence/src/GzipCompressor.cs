using System.IO;
using System.IO.Compression;

namespace Syrator.InStore.Logging.Persistence
{
    /// <summary>
    /// Implements ICompressor with GZip as the compression algorithm
    /// </summary>
    public class GzipCompressor : ICompressor
    { 
        /// <summary>
        /// Compress the input stream
        /// </summary>
        /// <param name="inputStream">stream to be compressed</param>
        /// <returns>The compressed stream</returns>
        public Stream Compress(Stream inputStream)
        {
            // The memory stream stays open after the gzip stream is disposed, because leaveOpen is
            // true.
            var outStream = new MemoryStream();
            using (var gzip = new GZipStream(outStream, CompressionMode.Compress, true))
            {
                // Disposing the gzip stream at the end of this block flushes the gzip footer, so
                // the output is complete only after the block exits.
                inputStream.CopyTo(gzip);
            }
            // Position is left at the end of the written data, so readers must seek to the start
            // before reading.
            return outStream;
        }

        /// <summary>
        /// Decompresses the input stream
        /// </summary>
        /// <param name="inputStream">Compressed stream</param>
        /// <returns>Decompressed stream</returns>
        public Stream Decompress(Stream inputStream)
        {
            // Disposing the gzip stream also disposes the input stream, because leaveOpen is not
            // set.
            var outStream = new MemoryStream();
            using (var gzip = new GZipStream(inputStream, CompressionMode.Decompress))
            {
                gzip.CopyTo(outStream);
            }
            // Rewinds so callers read from the start of the decompressed data.
            outStream.Seek(0, SeekOrigin.Begin);
            return outStream;
        } 
    }
}
