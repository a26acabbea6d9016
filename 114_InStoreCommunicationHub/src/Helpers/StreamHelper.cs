/*
 * Writes a bridge reply of JSON bytes to an HTTP response. Small or non-200 replies are copied as
 * they are, and large successful ones are sent piece by piece. For large payloads, GetFirstObject
 * and GetJsonObjectInsideData re-emit the envelope through a Utf8JsonWriter up to the Data object
 * and then up to the first array inside it. ReadAndStreamPayload then cuts out each array element,
 * and GetNextStartToken handles the separators between them. Every helper takes the payload by ref
 * and moves its start forward, so each resumes where the previous one stopped, and whatever
 * remains is written raw at the end.
 */
using System.Text.Json;
using System.Text;
using InStore.CommunicationHub.Common.InstoreAPI;

namespace InStore.CommunicationHub.Helpers
{
    public class StreamHelper : IStreamHelper
    {
        /// <summary>
        /// Size in bytes above which a 200 reply is split and streamed element by element instead
        /// of being written in one call.
        /// </summary>
        public const int ThresholdToStream = 80000;
        private readonly ILogger<StreamHelper> _logger;

        public StreamHelper(ILogger<StreamHelper> logger)
        {
            _logger = logger;
        }
        public async Task WriteDataToStream(HttpResponse response, ArraySegment<byte> payload)
        {
            try
            {
                // A payload without a readable StatusCode gives 0, which is not 200, so it takes
                // the direct-write path below.
                var statusCode = FetchHttpStatusCode(payload);
                
                response.StatusCode = statusCode;
                response.ContentType = "application/json";

                // For example, an 80000-byte successful payload is written whole, while an
                // 80001-byte one goes through the splitting below.
                if (statusCode != 200 || payload.Count <= ThresholdToStream)
                {
                    await response.Body.WriteAsync(payload);
                    await response.CompleteAsync();
                    return;
                }

                // The writer buffers what the helpers re-emit, and it must be flushed before any
                // raw write to Body so bytes reach the client in document order.
                var writer = new Utf8JsonWriter(response.Body);

                // On this path nothing buffered in the writer has been flushed yet, so the raw
                // payload is the only output.
                if (!GetFirstObject(writer, ref payload))
                {
                    _logger.LogWarning("Could not fetch Data object in collection, serializing data directly into stream as fallback");
                    await response.Body.WriteAsync(payload);
                    await response.CompleteAsync();
                    return;
                }
                await writer.FlushAsync();
                await response.Body.FlushAsync();
                
                // If no array is found inside Data, the loop is skipped and the rest, starting at
                // the Data object, is written raw below.
                if (GetJsonObjectInsideData(writer, ref payload))
                {
                    await writer.FlushAsync();
                    await response.Body.FlushAsync();

                    // Example: after the two helpers, the client has received
                    // {"StatusCode":...,"Data":{"Items":[ and the payload is {"a":1},{"a":2}]}}.
                    // The loop sends {"a":1}, sees "," and sends it, then sends {"a":2}, sees "]"
                    // and breaks. The raw write below then sends ]}}.
                    while(ReadAndStreamPayload(ref payload, out var segment))
                    {
                        await response.Body.WriteAsync(segment);
                        await response.Body.FlushAsync();
                    
                        // One byte or less cannot hold a separator plus another object, so the
                        // remainder is left for the final raw write.
                        if (payload.Count < 2) 
                        {
                            break; // we are done for the day - nothing more to do here and the data will just be send at the end
                        }

                        var nextToken = GetNextStartToken(ref payload, ref writer);
                        // GetNextStartToken may have buffered stray characters in the writer, so
                        // they are flushed before the comma or the tail goes out.
                        if (writer.BytesPending > 0)
                        {
                            await writer.FlushAsync();
                            await response.Body.FlushAsync();
                        }
                        if (nextToken == "]")
                        {
                            break;   // we didn't find a object to continue with...we will just send back the entire payload below
                        }

                        // The comma is written raw and consumed, so the next ReadAndStreamPayload
                        // starts at the following element.
                        if (nextToken == ",")
                        {
                            await response.Body.WriteAsync(Encoding.UTF8.GetBytes(","));
                            payload = payload.Slice(1);
                            continue;
                        }

                        _logger.LogWarning("Unable to find next token to continue streaming, sending back entire data...");
                        break;
                    }
                } 

                // The unread tail, such as the closing ] and the enclosing braces, is copied raw
                // so the output is a complete document.
                if (payload.Count > 0)
                {
                    await response.Body.WriteAsync(payload);
                }
            
                await response.CompleteAsync();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to stream data back to client");
                // The error is logged and rethrown, so the caller sees the failure even though
                // part of the response may already be sent.
                throw;
            }
        }

        // not too eloquent but might be sufficient, this function will get the next char after an object
        // should only be a , or ]
        private string GetNextStartToken(ref ArraySegment<byte> payload, ref Utf8JsonWriter utf8JsonWriter)
        {
            // Scans one byte at a time. It stops without consuming at ] or , so the caller can act
            // on it, consumes every other byte, and returns an empty string if the payload runs
            // out.
            while (payload.Count > 0)
            {
                var segment = payload.Slice(0, 1);
                var c = Encoding.UTF8.GetString(segment);
                if (c == "]" || c == ",")
                {
                    return c;
                }
                payload = payload.Slice(1);

                // we want to write out any js commas or whatnot so the writer is ready for the next object
                if (!string.IsNullOrWhiteSpace(c))
                {
                    // Non-whitespace bytes between elements are re-emitted through the writer as
                    // string values, and whitespace is dropped.
                    utf8JsonWriter.WriteStringValue(segment);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Re-emits tokens into the writer until it meets an object at depth 1 after a property
        /// named Data (matched case-sensitively). It then moves the payload to that object's first
        /// byte and returns true, and it returns false if the reader ends without one. A Data value
        /// that is an array does not match, because its elements sit at depth 2.
        /// </summary>
        private bool GetFirstObject(Utf8JsonWriter utf8JsonWriter, ref ArraySegment<byte> payload)
        {
            var reader = new Utf8JsonReader(payload);

            var foundArrayProperty = false;
            while (reader.Read())
            {
                switch (reader.TokenType)
                {
                    case JsonTokenType.PropertyName:
                        if (reader.ValueTextEquals("Data"))
                        {
                            foundArrayProperty = true;
                        }
                        utf8JsonWriter.WritePropertyName(reader.ValueSpan);
                        break;
                    case JsonTokenType.String:
                        utf8JsonWriter.WriteStringValue(reader.ValueSpan);
                        break;
                    case JsonTokenType.StartArray:
                        utf8JsonWriter.WriteStartArray();
                        break;
                    case JsonTokenType.EndArray:
                        utf8JsonWriter.WriteEndArray();
                        break;
                    case JsonTokenType.StartObject:
                        if (foundArrayProperty && reader.CurrentDepth == 1)
                        {
                            // TokenStartIndex is relative to the current payload, so the slice
                            // keeps the '{' itself for the next helper.
                            payload = payload.Slice((int) reader.TokenStartIndex);
                            return true;
                        }
                        utf8JsonWriter.WriteStartObject();
                        break;
                    case JsonTokenType.EndObject:
                        utf8JsonWriter.WriteEndObject();
                        break;
                    default:
                        utf8JsonWriter.WriteRawValue(reader.ValueSpan);
                        break;
                }   
            }
            return false;
        }

        /// <summary>
        /// The payload now starts at the Data object, which this new reader sees at depth 0. The
        /// first array that is a direct property value of that object (depth 1) is the one that
        /// gets streamed.
        /// </summary>
        private bool GetJsonObjectInsideData(Utf8JsonWriter utf8JsonWriter, ref ArraySegment<byte> payload)
        {
            var reader = new Utf8JsonReader(payload);

            while (reader.Read())
            {
                switch (reader.TokenType)
                {
                    case JsonTokenType.PropertyName:
                        utf8JsonWriter.WritePropertyName(reader.ValueSpan);
                        break;
                    case JsonTokenType.String:
                        utf8JsonWriter.WriteStringValue(reader.ValueSpan);
                        break;
                    case JsonTokenType.StartArray:
                        if (reader.CurrentDepth == 1)
                        {
                            // The +1 drops the '[' from the payload because the writer emits it,
                            // leaving the payload at the first element.
                            payload = payload.Slice((int) reader.TokenStartIndex + 1);
                            utf8JsonWriter.WriteStartArray();
                            return true;
                        }
                        utf8JsonWriter.WriteStartArray();
                        break;
                    case JsonTokenType.EndArray:
                        utf8JsonWriter.WriteEndArray();
                        break;
                    case JsonTokenType.StartObject:
                        utf8JsonWriter.WriteStartObject();
                        break;
                    case JsonTokenType.EndObject:
                        utf8JsonWriter.WriteEndObject();
                        break;
                    default:
                        utf8JsonWriter.WriteRawValue(reader.ValueSpan);
                        break;
                }   
            }
            return false;
        }


        /// <summary>
        /// Cuts exactly one top-level object. It records where the depth-0 object starts and, at
        /// its matching end, returns those bytes as segment and moves the payload past the '}'. It
        /// returns false when the next non-whitespace byte is ']' or when no complete object is
        /// found.
        /// </summary>
        private bool ReadAndStreamPayload(ref ArraySegment<byte> payload, out ArraySegment<byte> segment)
        {
            segment = ArraySegment<byte>.Empty;
            // Whitespace is trimmed only for this check; the reader below still starts at the
            // untrimmed payload.
            var start = payload.AsSpan().TrimStart(new byte[] { (byte)' ', (byte)'\t', (byte)'\r', (byte)'\n' });
            if (!start.IsEmpty && start[0] == (byte)']')
            {
                return false;
            }
            var reader = new Utf8JsonReader(payload);

            int tokenStart = 0;
            while (reader.Read())
            {
                switch (reader.TokenType)
                {
                    case JsonTokenType.StartObject:
                        if (reader.CurrentDepth == 0) // root
                        {
                            tokenStart = (int) reader.TokenStartIndex;
                        }
                        break;
                    case JsonTokenType.EndObject:
                        if (reader.CurrentDepth == 0)
                        {
                            // Example: for the payload {"a":1},... the object starts at 0 and its
                            // '}' is at 6, giving a length of 7.
                            var length = ((int) reader.TokenStartIndex - tokenStart) + 1;
                            segment = payload.Slice(tokenStart, length);
                            payload = payload.Slice((int) reader.TokenStartIndex + 1);
                            return true; // we have a new section to write out   
                        }
                        break;
                }   
            }
            
            return false;
        }

        /// <summary>
        /// Finds the first property named StatusCode at any depth and maps its value through
        /// StatusCodeTranslator. A string value is parsed case-sensitively with Enum.TryParse, and
        /// a return of 0 means no code could be read.
        /// </summary>
        private int FetchHttpStatusCode(ArraySegment<byte> payload)
        {
            var translator = new StatusCodeTranslator();
            var reader = new Utf8JsonReader(payload);
            while (reader.Read())
            {
                if (reader.TokenType == JsonTokenType.PropertyName && reader.ValueTextEquals("StatusCode"))
                {
                    // Moves to the property's value; the checks below accept only a string or a
                    // 32-bit integer.
                    reader.Read();
                    if (reader.TokenType == JsonTokenType.String &&
                        Enum.TryParse(reader.GetString(), out StatusCode statusCode))
                    {
                        return translator.Translate(statusCode);
                    }
                    // The bridge's own answers (timeout, errors) carry the code as a number.
                    if (reader.TokenType == JsonTokenType.Number && reader.TryGetInt32(out var number))
                        return translator.Translate((StatusCode)number);
                    _logger.LogWarning("Failed to fetch statusCode from payload at current JSON position: {position}", reader.Position.GetInteger());
                    return 0;
                }
            }
            _logger.LogWarning("Failed to fetch statusCode from reading all properties in payload");
            return 0;
        }
        
    }
}
