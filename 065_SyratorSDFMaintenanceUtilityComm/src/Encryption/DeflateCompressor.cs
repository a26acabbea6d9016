/*
 * Compresses and decompresses byte arrays as raw Deflate data held fully in memory, with each
 * method owning its streams and returning a new array.
 */
using System.IO;
using System.IO.Compression;

namespace Syrator.SDFMaintenanceUtility.Common.Encryption
{
    public class DeflateCompressor : ICompressor
    {
        public byte[] Compress(byte[] data)
        {
            using (var outStream = new MemoryStream())
            {
                // The Deflate stream must be disposed before ToArray so its final block is
                // flushed, or the output comes back truncated.
                using (var deflateStream = new DeflateStream(outStream, CompressionLevel.Optimal))
                {
                    deflateStream.Write(data, 0, data.Length);
                }

                return outStream.ToArray();
            }
        }

        public byte[] Decompress(byte[] data)
        {
            using (var inStream = new MemoryStream(data))
            {
                using (var outStream = new MemoryStream())
                {
                    using (var deflateStream = new DeflateStream(inStream, CompressionMode.Decompress))
                    {
                        deflateStream.CopyTo(outStream);
                    }

                    return outStream.ToArray();
                }
            }
        }
    }
}
