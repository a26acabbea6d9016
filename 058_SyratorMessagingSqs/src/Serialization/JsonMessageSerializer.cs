/*
 * Turns Message objects into UTF-8 JSON streams and strings and back. On write the whole message
 * is serialized. If the result reaches CompressionThresholdBytes, ToStreamInternal calls itself
 * once more with compression on: the body is gzipped on its own and stored as bytes, and a
 * BodyCompression property is set to GZip. On read, FromStream parses the raw JSON and rebuilds
 * the body's type from BodyType, undoing compression when that property is present. JSON without a
 * body is treated as an envelope whose "Message" property becomes the body. With no threshold set,
 * nothing is compressed.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Syrator.Messaging.Sqs.Serialization
{
    public class JsonMessageSerializer : IMessageSerializer
    {
        private const string BodyCompression = "BodyCompression";

        private const string GZip = "GZip";

        /// <summary>
        /// Auto type naming writes a $type entry wherever the runtime type differs from the
        /// declared one, as with the object-typed Body; null values are omitted.
        /// </summary>
        private static readonly JsonSerializerSettings _serializerSettings;

        private static readonly JsonSerializer _serializer;

        /// <summary>
        /// Used only to read the outer JSON as a JObject, so no type-name handling applies at that
        /// stage.
        /// </summary>
        private static readonly JsonSerializer _serializerNoSettings;

        private int? _compressionThresholdBytes;

        public int? CompressionThresholdBytes
        {
            get
            {
                return _compressionThresholdBytes;
            }

            set
            {
                // A null value counts as 0 here and is rejected along with anything below 1024, so
                // once a threshold is set it cannot be cleared back to null.
                if (value.GetValueOrDefault() < 1024)
                {
                    throw new ArgumentException("CompressionThreshold must be equal to or greater than 1024");
                }

                _compressionThresholdBytes = value;
            }
        }

        static JsonMessageSerializer()
        {
            _serializerSettings = new JsonSerializerSettings
                                  {
                                      TypeNameHandling = TypeNameHandling.Auto,
                                      NullValueHandling = NullValueHandling.Ignore
                                  };

            _serializer = JsonSerializer.Create(_serializerSettings);
            _serializerNoSettings = JsonSerializer.Create();
        }

        public static JsonMessageSerializer CreateForRemoteErrorReporter()
        {
            // Uses a 58000-byte threshold; for example, a message that serializes to 60000 bytes
            // is rewritten with a gzipped body.
            return new JsonMessageSerializer { CompressionThresholdBytes = 58000 };
        }

        public Message FromStream(Stream stream)
        {
            JObject rawMessage;

            using (StreamReader sr = new StreamReader(stream))
            using (JsonTextReader reader = new JsonTextReader(sr))
            {
                rawMessage = _serializerNoSettings.Deserialize<JObject>(reader);
            }

            var message = rawMessage.ToObject<Message>();

            // A missing body means the JSON is read as an envelope rather than as a serialized
            // Message.
            if (message.Body == null)
            {
                ParseMessageEnvelope(rawMessage, message);
                return message;
            }

            if (string.IsNullOrEmpty(message.BodyType))
            {
                return message;
            }

            // Keeps only the type name and assembly name, for example "Ns.Order, Orders,
            // Version=..., Culture=neutral" becomes "Ns.Order, Orders".
            string[] typeAssemblyTuple = message.BodyType.Split(',');
            Type bodyType = Type.GetType(typeAssemblyTuple[0] + ", " + typeAssemblyTuple[1]);

            bool compressed = false;

            // Any scheme other than GZip is rejected. The marker is removed, so the rebuilt
            // message's properties match what the sender set before compression.
            if (message.Properties.TryGetValue(BodyCompression, out string compression))
            {
                if (compression != GZip)
                {
                    throw new InvalidOperationException($"Unrecognized compression scheme ({compression}).");
                }

                compressed = true;
                message.Properties.Remove(BodyCompression);
            }

            if (compressed)
            {
                // The compressed body was written as a byte array under the object-typed Body, so
                // its base64 bytes sit in the $value entry next to $type.
                byte[] bytes = ((JObject)message.Body)["$value"].ToObject<byte[]>();
                message.Body = UncompressAndDeserializeBody(bytes, bodyType);
            }
            else
            {
                message.Body = ((JObject)message.Body).ToObject(bodyType, _serializer);
            }

            return message;
        }

        public Message FromString(string value)
        {
            using (MemoryStream memoryStream = new MemoryStream(new UTF8Encoding(false).GetBytes(value)))
            {
                return FromStream(memoryStream);
            }
        }

        public Stream ToStream(Message message)
        {
            return ToStreamInternal(message, false);
        }

        public string ToString(Message message)
        {
            // Disposing the reader also disposes the stream returned by ToStream.
            using (StreamReader sr = new StreamReader(ToStream(message)))
            {
                return sr.ReadToEnd();
            }
        }

        public string ToString(MessageEnvelope messageEnvelope)
        {
            // Uses default settings, so no $type entries are written; MessageMetadata is still
            // left out through JsonIgnore.
            return JsonConvert.SerializeObject(messageEnvelope);
        }

        private byte[] CompressBody(object body)
        {
            using (MemoryStream uncompressedStream = new MemoryStream())
            {
                using (StreamWriter uncompressedStreamWriter = new StreamWriter(uncompressedStream, new UTF8Encoding(false), 1024))
                using (JsonTextWriter uncompressedWriter = new JsonTextWriter(uncompressedStreamWriter))
                {
                    _serializer.Serialize(uncompressedWriter, body);
                    uncompressedWriter.Flush();

                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        // leaveOpen keeps memoryStream usable after the gzip stream is disposed.
                        // That disposal must happen before ToArray so the compressed data is
                        // complete.
                        using (GZipStream gzipStream = new GZipStream(memoryStream, CompressionMode.Compress, true))
                        {
                            uncompressedStream.Position = 0;
                            uncompressedStream.CopyTo(gzipStream);
                        }

                        return memoryStream.ToArray();
                    }
                }
            }
        }

        private void ParseMessageEnvelope(JObject rawMessage, Message message)
        {
            if (!rawMessage.TryGetValue("Message", StringComparison.OrdinalIgnoreCase, out JToken messageBody))
            {
                throw new InvalidDataException("No 'Body' or 'Message' property found.");
            }

            message.Body = messageBody;
            message.SetBodyTypeToNull();
        }

        private Stream ToStreamInternal(Message message, bool compressBody)
        {
            if (compressBody)
            {
                byte[] bodyBytes = CompressBody(message.Body);
                // The copy carries over only the body type, correlation ID, times, properties and
                // reply address. The property dictionary is cloned, so adding the compression
                // marker leaves the caller's message untouched.
                message = new Message
                          {
                              Body = bodyBytes,
                              BodyType = message.BodyType,
                              CorrelationId = message.CorrelationId,
                              CreatedTime = message.CreatedTime,
                              ExpirationTime = message.ExpirationTime,
                              Properties = new System.Collections.Generic.Dictionary<string, string>(message.Properties),
                              ReplyAddress = message.ReplyAddress
                          };

                message.Properties.Add(BodyCompression, GZip);
            }

            using (MemoryStream uncompressedStream = new MemoryStream())
            {
                using (StreamWriter sw = new StreamWriter(uncompressedStream, new UTF8Encoding(false), 1024))
                using (JsonTextWriter writer = new JsonTextWriter(sw))
                {
                    _serializer.Serialize(writer, message);
                    writer.Flush();

                    MemoryStream compressedStream = new MemoryStream();

                    // With a null threshold the comparison is false and no compression happens.
                    // The compressBody check stops a second recursion, so a compressed message is
                    // returned even if it is still over the threshold.
                    if (uncompressedStream.Length >= _compressionThresholdBytes && !compressBody)
                    {
                        return ToStreamInternal(message, true);
                    }

                    // The bytes are copied into a new stream because disposing the writer also
                    // closes uncompressedStream before the caller can read it.
                    uncompressedStream.Position = 0;
                    uncompressedStream.CopyTo(compressedStream);
                    compressedStream.Position = 0;

                    return compressedStream;
                }
            }
        }

        private static object UncompressAndDeserializeBody(byte[] bytes, Type bodyType)
        {
            using (MemoryStream uncompressedStream = new MemoryStream())
            {
                using (MemoryStream compressedStream = new MemoryStream(bytes))
                using (GZipStream gZipStream = new GZipStream(compressedStream, CompressionMode.Decompress))
                {
                    gZipStream.CopyTo(uncompressedStream);
                }

                uncompressedStream.Position = 0;

                using (StreamReader uncompressedStreamReader = new StreamReader(uncompressedStream, new UTF8Encoding(false)))
                using (JsonTextReader uncompressedReader = new JsonTextReader(uncompressedStreamReader))
                {
                    // The body is read back with the same settings used on write, so $type entries
                    // inside the body are honoured.
                    return JsonSerializer.Create(_serializerSettings).Deserialize(uncompressedReader, bodyType);
                }
            }
        }
    }
}
