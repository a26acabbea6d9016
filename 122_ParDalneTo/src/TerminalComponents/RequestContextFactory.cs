/*
 * Turns each order in a publish request into a record ready to send. For every entry it wraps the
 * order in an envelope with fresh IDs, the current UTC time and terminal details, and
 * PrepareOrderForPublish then serializes the envelope to JSON and gzips it. If the compressed
 * record fits the size limit, it is used as-is. Otherwise the full order is serialized for S3, the
 * bulky collections are removed from the envelope, an S3 reference is added, and the smaller
 * envelope is compressed again.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Text.Json;
using Microsoft.Extensions.Options;
using Par.DalneTo.Models.Version1;
using Par.DalneTo.TerminalComponents.Models;
using S3Object = Par.DalneTo.TerminalComponents.Models.S3Object;

namespace Par.DalneTo.TerminalComponents
{
    internal class RequestContextFactory : IRequestContextFactory
    {
        private readonly IExternalConfigurationProvider _externalConfigurationProvider;
        private readonly RequestContextFactoryOptions _options;
        private readonly IDataFeedTerminalStateProvider _terminalStateProvider;
        /// <summary>
        /// Per-record limit in compressed bytes; a record of exactly this size is still sent whole.
        /// </summary>
        internal static int MaxKinesisRecordSize { get; set; } = 1 * 1000 * 1000;

        [ExcludeFromCodeCoverage]
        public RequestContextFactory(IOptions<RequestContextFactoryOptions> options, IExternalConfigurationProvider externalConfigurationProvider, IDataFeedTerminalStateProvider terminalStateProvider)
        {
            _options = options.Value ?? throw new ArgumentNullException(nameof(options));
            _externalConfigurationProvider = externalConfigurationProvider ?? throw new ArgumentNullException(nameof(externalConfigurationProvider));
            _terminalStateProvider = terminalStateProvider ?? throw new ArgumentNullException(nameof(terminalStateProvider));
        }

        internal OrderUpdatedEventEnvelope CreateKinesisRecord(Order order)
        {
            // Each call creates new correlation and message IDs, so building the record again for
            // the same order produces a distinct message.
            return new OrderUpdatedEventEnvelope
            {
                CorrelationId = Guid.NewGuid(),
                CreatedTime = DateTimeOffset.UtcNow,
                LocationId = _options.LocationId,
                Message = Mapper.ToOrderUpdatedEvent(order),
                MessageId = Guid.NewGuid(),
                MessageType = "OrderUpdated:v1.1",
                SentFromPrimaryTerminal = _terminalStateProvider.GetIsPrimary(),
                TerminalId = _options.TerminalId,
                TerminalVersion = _options.TerminalVersion,
            };
        }

        public RequestContext CreateRequestContext(PublishOrdersRequest request)
        {
            var requestContext = new RequestContext(request);

            // Assumes every entry and its order are non-null, which the publisher's
            // ValidateRequest checks before calling this.
            foreach (var entry in request.Entries)
            {
                var kinesisRecord = CreateKinesisRecord(entry.Order!);
                var orderContext = new OrderContext(entry.Order!, kinesisRecord);
                // Each context is prepared before it is added, so every listed context has its
                // KinesisRecordBuffer set when batching reads it. An exception here abandons the
                // whole request context.
                PrepareOrderForPublish(orderContext);
                requestContext.OrderContexts.Add(orderContext);
            }

            return requestContext;
        }

        public string GetS3ObjectKey(long orderId)
        {
            var businessDate = _terminalStateProvider.GetBusinessDate();
            // The key is a leading slash, the location GUID in N format (32 hex digits without
            // hyphens), the business date as year/month/day segments, and the order ID; for order
            // 42 the key ends in /42. The business date is read when this is called, not taken
            // from the order.
            return $"/{_options.LocationId:N}/{businessDate:yyyy/MM/dd}/{orderId}";
        }

        internal void PrepareOrderForPublish(OrderContext context)
        {
            // If compressed size is under the limit, send it all
            var compressedRecord = SerializeAndCompressKinesisRecord(context.KinesisRecord);
            // The compressed length is compared with the limit, not the raw JSON length.
            if (compressedRecord.Length <= MaxKinesisRecordSize)
            {
                context.KinesisRecordBuffer = compressedRecord;
                return;
            }

            // We know the record has to be S3'ed (due to size), so get prerequisite data.
            var dataFeedConfiguration = _externalConfigurationProvider.DataFeedConfiguration;

            if (dataFeedConfiguration == null)
            {
                throw new InvalidOperationException("Data Feed configuration is not available.");
            }

            // Store the Order object, unmodified, in context as the S3 object buffer.
            context.S3ObjectBuffer = JsonSerializer.SerializeToUtf8Bytes(context.Order, SerializerOptions.Default);

            // Only properties of the mapped message are set to null, so the Order already
            // serialized into S3ObjectBuffer keeps these collections.
            context.KinesisRecord.Message.Deposits = null;
            context.KinesisRecord.Message.Discounts = null;
            context.KinesisRecord.Message.Donations = null;
            context.KinesisRecord.Message.Items = null;
            context.KinesisRecord.Message.Payments = null;
            context.KinesisRecord.Message.Promotions = null;
            context.KinesisRecord.Message.Surcharges = null;

            // The bucket comes from the external configuration and the key from GetS3ObjectKey for
            // this order.
            context.KinesisRecord.Message.S3Object = new S3Object
            {
                BucketName = dataFeedConfiguration.S3BucketName,
                Key = GetS3ObjectKey(context.Order.Id)
            };

            // The oversized buffer from the first pass is thrown away and replaced with the
            // compressed slimmed record.
            context.KinesisRecordBuffer = SerializeAndCompressKinesisRecord(context.KinesisRecord);
        }

        internal static byte[] SerializeAndCompressKinesisRecord(OrderUpdatedEventEnvelope record)
        {
            using (var stream = new MemoryStream())
            {
                // The gzip stream must be disposed before ToArray, because disposing writes the
                // gzip footer. ToArray still works after that dispose closes the MemoryStream.
                using (var compressorStream = new GZipStream(stream, CompressionMode.Compress))
                {
                    var buffer = JsonSerializer.SerializeToUtf8Bytes(record, SerializerOptions.Default);
                    compressorStream.Write(buffer, 0, buffer.Length);
                    compressorStream.Flush();
                }

                return stream.ToArray();
            }
        }
    }
}
