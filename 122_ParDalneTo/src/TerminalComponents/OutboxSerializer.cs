/*
 * Turns objects into compact camel-case JSON, compresses it with GZip and returns the compressed
 * bytes with a SHA-256 hash of those bytes. Deserialize reverses this by decompressing and parsing
 * into the requested type, with property matching that ignores case. Both directions share the
 * options built once in the constructor.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Par.DalneTo.TerminalComponents
{
    public class OutboxSerializer : IOutboxSerializer
    {
        private readonly JsonSerializerOptions _jsonSerializerOptions;
        private readonly JsonWriterOptions _jsonWriterOptions;

        [ExcludeFromCodeCoverage]
        public OutboxSerializer()
        {
            _jsonSerializerOptions = new JsonSerializerOptions
            {
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
                PropertyNameCaseInsensitive = true
            };

            // Relaxed escaping leaves characters such as non-ASCII letters unescaped, and Indented
            // false keeps the output compact. Both settings shape the exact bytes and therefore
            // the hash.
            _jsonWriterOptions = new JsonWriterOptions
            {
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
                Indented = false
            };
        }

        public T Deserialize<T>(byte[] compressedBuffer)
        {
            using MemoryStream buffer = new MemoryStream();
            using (var compressed = new MemoryStream(compressedBuffer))
            using (var stream = new GZipStream(compressed, CompressionMode.Decompress))
            {
                // The whole decompressed JSON is buffered in memory before parsing, because
                // Utf8JsonReader reads from one contiguous byte array.
                stream.CopyTo(buffer);
                stream.Flush();
            }

            var reader = new Utf8JsonReader(buffer.ToArray());
            return JsonSerializer.Deserialize<T>(ref reader, _jsonSerializerOptions);
        }

        public (byte[] compressedBuffer, byte[] bufferHash) Serialize(object instance)
        {
            using (MemoryStream buffer = new MemoryStream())
            {
                // leaveOpen true keeps buffer usable after the GZipStream is disposed. Disposing
                // it at the end of this block writes the final compressed data, which is why
                // hashing happens only afterwards.
                using (var stream = new GZipStream(buffer, CompressionMode.Compress, true))
                using (var writer = new Utf8JsonWriter(stream, _jsonWriterOptions))
                {
                    JsonSerializer.Serialize(writer, instance, _jsonSerializerOptions);
                    writer.Flush();
                    stream.Flush();
                }

                // hash the compressed bytes
                buffer.Position = 0;
                using (var sha2 = SHA256.Create())
                {
                    // The rewind above makes ComputeHash read from the start, and ToArray returns
                    // every byte whatever the position, so the hash and the returned buffer cover
                    // the same bytes.
                    var hash = sha2.ComputeHash(buffer);
                    return (buffer.ToArray(), hash);
                }
            }
        }
    
    }
}
