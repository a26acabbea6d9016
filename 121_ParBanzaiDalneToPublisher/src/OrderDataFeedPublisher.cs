/*
 * Publishes up to 100 orders by writing each order as JSON to S3 in parallel, then sending one
 * Kinesis record per order that points at its S3 object. PublishOrdersAsync validates the request
 * and first fetches the AWS clients into a field that PutOrdersToS3Async reads, so that fetch must
 * come before the uploads. Upload workers add Kinesis entries to a shared concurrent bag. The bag
 * is then sent in one PutRecords call, and only failed records are retried. Invalid input throws,
 * while AWS errors come back as a Failure result carrying the exception.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using Amazon.Kinesis.Model;
using Amazon.S3.Model;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Par.Banzai.DalneTo.Contracts;

namespace Par.Banzai.DalneTo.Publisher
{
    public class OrderDataFeedPublisher : IOrderDataFeedPublisher
    {
        private readonly IAwsClientProvider _awsClientProvider;
        private readonly ILogger<OrderDataFeedPublisher> _logger;
        private readonly OrderDataFeedPublisherOptions _options;
        /// <summary>
        /// Clients fetched at the start of each publish call and read by the upload workers.
        /// </summary>
        private (Amazon.S3.IAmazonS3 AmazonS3Client, Amazon.Kinesis.IAmazonKinesis AmazonKinesisClient) _awsClients;

        public OrderDataFeedPublisher(IOptions<OrderDataFeedPublisherOptions> options, IAwsClientProvider awsClientProvider, 
            ILogger<OrderDataFeedPublisher> logger)
        {
            _options = options?.Value ?? throw new ArgumentNullException(nameof(options));
            _awsClientProvider = awsClientProvider ?? throw new ArgumentNullException(nameof(awsClientProvider));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public async Task<PublishOrdersResult> PublishOrdersAsync(PublishOrdersRequest request)
        {
            // A null request or a null entry list throws. An empty list returns Success without
            // contacting AWS.
            if (request?.Entries == null) throw new ArgumentNullException(nameof(request));
            if (request.Entries.Count == 0)
                return new PublishOrdersResult
                {
                    Status = PublishOrdersResultStatus.Success
                };

            if (request.Entries.Count > 100)
                throw new ArgumentException("PublishOrdersAsync takes a maximum of 100 orders.");

            // Every order is checked before any upload starts, so one bad entry cannot leave the
            // batch partly written to S3.
            foreach (PublishOrderEntry entry in request.Entries)
                if (entry.Order == null)
                    throw new ArgumentNullException(nameof(entry.Order));

            try
            {
                _awsClients = _awsClientProvider.GetAwsClients();
            }
            catch (Exception ex)
            {
                return new PublishOrdersResult {Exception = ex, Status = PublishOrdersResultStatus.Failure};
            }

            // Null clients occur when the provider saw blank keys and had no cached clients.
            if (_awsClients.AmazonS3Client == null || _awsClients.AmazonKinesisClient == null)
                return new PublishOrdersResult
                {
                    Exception = new InvalidOperationException("The AWS SDKs could not be initialized."),
                    Status = PublishOrdersResultStatus.Failure
                };

            var kinesisRequest = new PutRecordsRequest
            {
                StreamName = _options.KinesisStreamName
            };

            // Several upload workers add entries at once. Request order is not kept, but each
            // record identifies its order through its partition key.
            var kinesisRequests = new ConcurrentBag<PutRecordsRequestEntry>();

            try
            {
                // If any upload fails, the whole batch returns Failure and nothing is sent to
                // Kinesis. Objects already uploaded stay in S3.
                await PutOrdersToS3Async(request, kinesisRequests).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                return new PublishOrdersResult {Exception = ex, Status = PublishOrdersResultStatus.Failure};
            }

            kinesisRequest.Records.AddRange(kinesisRequests);

            try
            {
                PutRecordsResponse response = await _awsClients.AmazonKinesisClient
                    .PutRecordsAsync(kinesisRequest).ConfigureAwait(false);
                // Built from the original count, so it reads the same after retries.
                string successMessage = $"Successfully put {kinesisRequests.Count} of {kinesisRequests.Count}" +
                                        " records to Kinesis.";

                // Allows up to MaxRetryAttempts retries after the first call; with the default of
                // 3 that is up to four PutRecords calls. With 0 the loop is skipped and the first
                // response decides the result.
                for (int retryAttempt = 1; retryAttempt <= _options.MaxRetryAttempts; retryAttempt++)
                {
                    if (response.FailedRecordCount == 0)
                    {
                        _logger.LogInformation(successMessage);

                        return new PublishOrdersResult
                        {
                            Status = PublishOrdersResultStatus.Success
                        };
                    }

                    var retryKinesisRequests = new List<PutRecordsRequestEntry>();

                    // PutRecords returns results in request order, so response index i matches the
                    // record at index i that was just sent. A non-null ErrorCode marks a failed
                    // record.
                    for (int i = 0; i < response.Records.Count; i++)
                        if (response.Records[i].ErrorCode != null)
                            retryKinesisRequests.Add(kinesisRequest.Records[i]);

                    // Replacing the records keeps that index alignment for the next response and
                    // for the final check. For example, if 100 records are sent and 5 fail, the
                    // retry sends only those 5.
                    kinesisRequest.Records = retryKinesisRequests;
                    _logger.LogWarning($"Retrying {retryKinesisRequests.Count} of {response.Records.Count}" +
                                       $" failed records. Retry attempt {retryAttempt} of {_options.MaxRetryAttempts}.");
                    response = await _awsClients.AmazonKinesisClient.PutRecordsAsync(kinesisRequest)
                        .ConfigureAwait(false);
                }

                if (response.FailedRecordCount > 0)
                {
                    var failedOrderIds = new HashSet<Guid>();

                    // Partition keys are order ids, so parsing them back gives the orders whose
                    // records still failed after the last retry.
                    for (int i = 0; i < response.Records.Count; i++)
                        if (response.Records[i].ErrorCode != null)
                            failedOrderIds.Add(Guid.Parse(kinesisRequest.Records[i].PartitionKey));

                    // FailedRecordCount reflects only the last attempt, while the total is the
                    // original batch size, as in 2 of 100.
                    _logger.LogError($"Failed to put {response.FailedRecordCount} of {kinesisRequests.Count}" +
                                     " records to Kinesis.");

                    return new PublishOrdersResult
                    {
                        FailedOrderIds = failedOrderIds,
                        Status = PublishOrdersResultStatus.PartialSuccess
                    };
                }

                // Reached when the loop was skipped or when the final retry succeeded.
                _logger.LogInformation(successMessage);

                return new PublishOrdersResult
                {
                    Status = PublishOrdersResultStatus.Success
                };
            }
            catch (Exception ex)
            {
                // An exception from any Kinesis call ends publishing with Failure, including one
                // raised partway through the retries.
                _logger.LogError(ex, "Error putting orders object in Kinesis.");

                return new PublishOrdersResult
                {
                    Exception = ex,
                    Status = PublishOrdersResultStatus.Failure
                };
            }
        }

        /// <summary>
        /// The key is a leading slash, then the location id as 32 hex digits without hyphens, then
        /// the business date formatted yyyy/MM/dd, then the order id in the same 32-digit form. The
        /// business date comes from the configured delegate on every call.
        /// </summary>
        public string GenerateS3Key(Guid orderId)
        {
            DateTime businessDate = _options.BusinessDateProvider();

            return $"/{_options.LocationId:N}" +
                   $"/{businessDate:yyyy/MM/dd}" +
                   $"/{orderId:N}";
        }

        /// <summary>
        /// Wraps the S3 location and the order's events in the Kinesis envelope. Each call creates
        /// fresh correlation and message ids and stamps the local time with its offset.
        /// </summary>
        public OrderDataFeedKinesisMessage GenerateKinesisMessage(PutObjectRequest s3Request, Order order,
            List<object> orderEvents)
        {
            return new OrderDataFeedKinesisMessage
            {
                MessageType = "DalneToOrderUpdate",
                Message = new OrderDataFeedKinesisMessageBody
                {
                    S3BucketName = _options.S3BucketName,
                    S3ObjectKey = s3Request.Key,
                    LocationId = _options.LocationId,
                    OrderId = order.Id,
                    OrderEvents = orderEvents
                },
                CorrelationId = Guid.NewGuid(),
                MessageId = Guid.NewGuid(),
                CreatedTime = DateTimeOffset.Now
            };
        }

        /// <summary>
        /// Uploads each order to S3 through an ActionBlock that runs up to MaxDegreeOfParallelism
        /// uploads at once. Each successful upload adds one Kinesis entry to the bag. The method
        /// returns only after every posted entry has been processed.
        /// </summary>
        private async Task PutOrdersToS3Async(PublishOrdersRequest request,
            ConcurrentBag<PutRecordsRequestEntry> kinesisRequests)
        {
            var jsonSerializerOptions = new JsonSerializerOptions
            {
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase
            };

            // If a worker throws, the block faults and drops any entries not yet processed, and
            // awaiting Completion rethrows to PublishOrdersAsync.
            var putOrders = new ActionBlock<(Order, List<object>, ConcurrentBag<PutRecordsRequestEntry>)>(
                async entry =>
                {
                    try
                    {
                        // The order is serialized with camelCase property names into a stream that
                        // becomes the S3 object body.
                        var inputStream = new MemoryStream();
                        await JsonSerializer.SerializeAsync(inputStream, entry.Item1, jsonSerializerOptions)
                            .ConfigureAwait(false);

                        var s3Request = new PutObjectRequest
                        {
                            BucketName = _options.S3BucketName,
                            InputStream = inputStream,
                            Key = GenerateS3Key(entry.Item1.Id)
                        };

                        await _awsClients.AmazonS3Client.PutObjectAsync(s3Request).ConfigureAwait(false);

                        // The Kinesis payload is built only after the S3 put succeeds, so a record
                        // never points at an object whose upload failed.
                        var data = new MemoryStream();
                        await JsonSerializer.SerializeAsync(data, GenerateKinesisMessage(s3Request, entry.Item1, entry.Item2),
                            jsonSerializerOptions).ConfigureAwait(false);

                        var kinesisEntry = new PutRecordsRequestEntry
                        {
                            Data = data,
                            PartitionKey = entry.Item1.Id.ToString()
                        };

                        kinesisRequests.Add(kinesisEntry);
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError(ex, "Error putting order object in S3.");

                        throw;
                    }
                }, new ExecutionDataflowBlockOptions
                {
                    MaxDegreeOfParallelism = _options.MaxDegreeOfParallelism
                });

            foreach (PublishOrderEntry entry in request.Entries)
                putOrders.Post((entry.Order, entry.OrderEvents, kinesisRequests));

            // Complete signals that no more input will be posted; without it, Completion would
            // never finish.
            putOrders.Complete();
            await putOrders.Completion.ConfigureAwait(false);
        }
    }
}
