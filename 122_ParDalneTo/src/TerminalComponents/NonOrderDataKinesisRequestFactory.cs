/*
 * Builds one Kinesis PutRecordRequest for a batch of non-order data. The batch is wrapped in an
 * envelope carrying fresh ids, the creation time, the terminal's identity from the options and
 * whether this terminal is primary. The envelope is serialized to UTF-8 JSON, gzip-compressed into
 * a memory stream and addressed to the stream named by the current Data Feed configuration.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text.Json;
using Amazon.Kinesis.Model;
using Microsoft.Extensions.Options;

namespace Par.DalneTo.TerminalComponents
{
    /// <summary>
    /// Wraps the non-order data in a NonOrdersUpdated envelope and compresses it into one Kinesis
    /// record, keyed by the location.
    /// </summary>
    internal class NonOrderDataKinesisRequestFactory : INonOrderDataKinesisRequestFactory
    {
        private readonly IExternalConfigurationProvider _configurationProvider;
        private readonly NonOrderDataKinesisRequestFactoryOptions _options;
        private readonly IDataFeedTerminalStateProvider _terminalStateProvider;

        public NonOrderDataKinesisRequestFactory(IOptions<NonOrderDataKinesisRequestFactoryOptions> options,
            IExternalConfigurationProvider configurationProvider, IDataFeedTerminalStateProvider terminalStateProvider)
        {
            _options = options?.Value ?? throw new ArgumentNullException(nameof(options));
            _configurationProvider = configurationProvider ?? throw new ArgumentNullException(nameof(configurationProvider));
            _terminalStateProvider = terminalStateProvider ?? throw new ArgumentNullException(nameof(terminalStateProvider));
        }

        public PutRecordRequest CreateRequest(OutgoingNonOrder outgoingNonOrder)
        {
            // Throws until the refreshers have stored a configuration; NonOrderDataPublisher
            // catches this and reports the batch as failed.
            var configuration = _configurationProvider.DataFeedConfiguration
                ?? throw new InvalidOperationException("Data Feed configuration is not available.");

            // CorrelationId and MessageId are new GUIDs on every call, so publishing the same data
            // twice yields two distinct messages.
            var envelope = new
            {
                CorrelationId = Guid.NewGuid(),
                CreatedTime = DateTimeOffset.UtcNow,
                LocationId = _options.LocationId,
                Message = outgoingNonOrder,
                MessageId = Guid.NewGuid(),
                MessageType = MessageTypes.NonOrderUpdatedV1_1,
                SentFromPrimaryTerminal = _terminalStateProvider.GetIsPrimary(),
                TerminalId = _options.TerminalId,
                TerminalVersion = _options.TerminalVersion,
            };

            var stream = new MemoryStream();
            // leaveOpen is true so disposing the gzip stream writes the compressed trailer without
            // closing the memory stream the request still needs.
            using (var compressorStream = new GZipStream(stream, CompressionMode.Compress, true))
            {
                var buffer = JsonSerializer.SerializeToUtf8Bytes(envelope, SerializerOptions.Default);
                compressorStream.Write(buffer, 0, buffer.Length);
            }

            // Rewinds the stream, which writing left at its end, so the request reads the
            // compressed bytes from the start.
            stream.Position = 0;
            // The partition key is the location GUID in N format, 32 hex digits without hyphens,
            // so every record from one location carries the same key.
            return new PutRecordRequest
            {
                StreamName = configuration.KinesisStreamName,
                PartitionKey = _options.LocationId.ToString("N"),
                Data = stream,
            };
        }
    }
}
