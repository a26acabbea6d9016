/*
 * Each OrderContext must already carry a serialized KinesisRecordBuffer. Contexts whose order goes
 * through S3 also carry an S3ObjectBuffer, and their Kinesis message names the S3 key. Every S3
 * upload finishes before PutRecords is sent. Success, partial failure and thrown errors all come
 * back as the tuple, never as an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Amazon.Kinesis;
using Amazon.Kinesis.Model;
using Amazon.S3;
using Amazon.S3.Model;
using Microsoft.Extensions.Logging;

namespace Par.DalneTo.TerminalComponents
{
    /// <summary>
    /// Puts one batch of orders to the feed: an order too large for its record goes to S3 first,
    /// then every record goes to the Kinesis stream in one PutRecords call. Each order whose
    /// record was taken is marked PutToKinesis.
    /// </summary>
    internal class AwsClientFacade : IAwsClientFacade
    {
        private const int LogEventId = LogEventIds.AwsClientFacade;

        private readonly IAmazonKinesis _amazonKinesis;
        private readonly IAmazonS3 _amazonS3;
        private readonly IExternalConfigurationProvider _configurationProvider;
        private readonly ILogger<AwsClientFacade> _logger;

        public AwsClientFacade(IAmazonKinesis amazonKinesis, IAmazonS3 amazonS3, IExternalConfigurationProvider configurationProvider, ILogger<AwsClientFacade> logger)
        {
            _amazonKinesis = amazonKinesis ?? throw new ArgumentNullException(nameof(amazonKinesis));
            _amazonS3 = amazonS3 ?? throw new ArgumentNullException(nameof(amazonS3));
            _configurationProvider = configurationProvider ?? throw new ArgumentNullException(nameof(configurationProvider));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public async Task<(bool success, Exception exception)> PublishOrderBatchAsync(List<OrderContext> orderContexts)
        {
            try
            {
                // The configuration is read on every call, so changed bucket or stream names apply
                // to the next batch.
                var configuration = _configurationProvider.DataFeedConfiguration
                    ?? throw new InvalidOperationException("Data Feed configuration is not available.");

                // Uploads run one at a time. The first failure jumps to the catch, so no Kinesis
                // put happens and no PutToKinesis flag is set for any order in the batch.
                foreach (var context in orderContexts.Where(i => i.S3ObjectBuffer != null))
                {
                    await _amazonS3.PutObjectAsync(new PutObjectRequest
                    {
                        BucketName = configuration.S3BucketName,
                        Key = context.KinesisRecord.Message.S3Object!.Key,
                        InputStream = new MemoryStream(context.S3ObjectBuffer!),
                    }).ConfigureAwait(false);
                }

                var request = new PutRecordsRequest
                {
                    StreamName = configuration.KinesisStreamName,
                    Records = orderContexts.Select(i => new PutRecordsRequestEntry
                    {
                        PartitionKey = i.Order.Id.ToString(),
                        Data = new MemoryStream(i.KinesisRecordBuffer!),
                    }).ToList(),
                };
                var response = await _amazonKinesis.PutRecordsAsync(request).ConfigureAwait(false);

                // The result entries are in the order of the request's records; a failed one has
                // an error code.
                for (var i = 0; i < orderContexts.Count && i < response.Records.Count; i++)
                {
                    orderContexts[i].PutToKinesis = string.IsNullOrEmpty(response.Records[i].ErrorCode);
                }

                if (response.FailedRecordCount > 0)
                {
                    _logger.LogWarning(LogEventId, "{FailedRecordCount} of {RecordCount} order records were not put to Kinesis.",
                        response.FailedRecordCount, orderContexts.Count);
                    // On a partial failure, success is false and the exception is null. A caller
                    // tells it apart from a thrown error by that null.
                    return (false, null!);
                }

                return (true, null!);
            }
            catch (Exception exception)
            {
                // LogEventId + 1 is the event id for errors, and LogEventId is the one for
                // warnings.
                _logger.LogError(LogEventId + 1, exception, "Error publishing an order batch.");
                return (false, exception);
            }
        }
    }
}
