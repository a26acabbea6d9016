/*
 * Publishes a request of up to 100 orders to the data feed in size-limited batches.
 * PublishOrdersAsync validates the request and returns success at once for an empty list. It then
 * builds an AWS facade, where a construction failure becomes a Failure result, and has the
 * request-context factory serialize and compress each order. CreateKinesisRecordBatches groups the
 * compressed records, and the batches are sent in order, stopping at the first failed batch.
 * CreateResult reads each order's PutToKinesis flag to report full, partial or no success.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Par.DalneTo.TerminalComponents
{
    internal class OrderDataFeedPublisher : IOrderDataFeedPublisher
    {
        private const int LogEventId = 25110;
        private readonly IAwsClientFacadeFactory _awsClientFacadeFactory;
        private readonly ILogger<OrderDataFeedPublisher> _logger;
        private readonly IRequestContextFactory _requestContextFactory;
        /// <summary>
        /// Upper bound in bytes on the sum of compressed record lengths in a single batch. It is
        /// settable, so it can be changed in-process.
        /// </summary>
        internal static int MaxKinesisRecordBatchSize { get; set; } = 5 * 1000 * 1000;

        [ExcludeFromCodeCoverage]
        public OrderDataFeedPublisher(IAwsClientFacadeFactory awsClientFacadeFactory, IRequestContextFactory requestContextFactory, ILogger<OrderDataFeedPublisher> logger)
        {
            _awsClientFacadeFactory = awsClientFacadeFactory;
            _requestContextFactory = requestContextFactory ?? throw new ArgumentNullException(nameof(requestContextFactory));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        // For batch publish the buffers we care about is the compressed Kinesis record buffer.
        internal static List<List<OrderContext>> CreateKinesisRecordBatches(RequestContext context)
        {
            // The list of batches starts with an empty first batch, so a context with no orders
            // yields one empty batch.
            var currentBatch = new List<OrderContext>();
            var currentBatchSize = 0;
            var batches = new List<List<OrderContext>>() { currentBatch };

            foreach (var orderContext in context.OrderContexts)
            {
                // Packs greedily in the original order, and every KinesisRecordBuffer must already
                // be set. Example with the 5,000,000 limit and records of 3,000,000, 1,500,000 and
                // 1,000,000 bytes: the first two total 4,500,000 and share a batch, while the
                // third would make 5,500,000 and starts a second batch. A record larger than the
                // limit still gets a batch of its own.
                if (currentBatchSize + orderContext.KinesisRecordBuffer!.Length <= MaxKinesisRecordBatchSize)
                {
                    currentBatchSize += orderContext.KinesisRecordBuffer!.Length;
                    currentBatch.Add(orderContext);
                }
                else
                {
                    // The new batch's running size starts at this record's length, not at zero.
                    currentBatchSize = orderContext.KinesisRecordBuffer!.Length;
                    currentBatch = new List<OrderContext>(1) { orderContext };
                    batches.Add(currentBatch);
                }
            }

            return batches;
        }

        internal static PublishOrdersResult CreateResult(bool success, Exception? exception, RequestContext context)
        {
            if (success) return new PublishOrdersResult { Status = PublishOrdersResultStatus.Success };

            // Orders whose flag was never set count as failed, including every order in batches
            // that were skipped after an earlier batch failed.
            var failedOrderIds = new HashSet<long>(context.OrderContexts.Where(i => !i.PutToKinesis).Select(i => i.Order.Id));
            // Failure means every order failed; if any order was delivered, the status is
            // PartialSuccess.
            var status = failedOrderIds.Count == context.OrderContexts.Count ? PublishOrdersResultStatus.Failure : PublishOrdersResultStatus.PartialSuccess;
            var result = new PublishOrdersResult { Exception = exception, Status = status };

            // FailedOrderIds is filled only for partial success; for Failure it remains the
            // result's empty default set.
            if (status == PublishOrdersResultStatus.PartialSuccess)
            {
                result.FailedOrderIds = failedOrderIds;
            }

            return result;
        }

        public async Task<PublishOrdersResult> PublishOrdersAsync(PublishOrdersRequest request)
        {
            ValidateRequest(request);

            // This check comes after validation, so a null request still throws.
            if (request.Entries.Count == 0)
            {
                return new PublishOrdersResult { Status = PublishOrdersResultStatus.Success };
            }

            IAwsClientFacade awsClient;

            try
            {
                awsClient = _awsClientFacadeFactory.CreateFacade();
            }
            catch (Exception ex)
            {
                _logger.LogError(LogEventId, ex, "Error initializing AWS clients.");
                return new PublishOrdersResult { Exception = ex, Status = PublishOrdersResultStatus.Failure };
            }

            // Any exception from building the context is not caught here and reaches the caller.
            var context = _requestContextFactory.CreateRequestContext(request);
            var batches = CreateKinesisRecordBatches(context);
            var success = true;
            Exception? exception = null;

            foreach (var batch in batches)
            {
                // Batches are awaited one after another, not in parallel. ConfigureAwait(false)
                // avoids resuming on a captured synchronization context.
                var (batchSuccess, batchException) = await awsClient.PublishOrderBatchAsync(batch).ConfigureAwait(false);

                if (!batchSuccess)
                {
                    success = false;
                    exception = batchException;
                    // Stopping here means later batches are never sent, and their orders are
                    // reported as failed.
                    break;
                }
            }

            return CreateResult(success, exception, context);
        }

        internal static void ValidateRequest(PublishOrdersRequest request)
        {
            // A null request and a null Entries list both throw ArgumentNullException naming the
            // request.
            if (request?.Entries == null) throw new ArgumentNullException(nameof(request));

            if (request.Entries.Count > 100)
            {
                throw new ArgumentException("A maximum of 100 orders can be published in one request.");
            }

            foreach (var entry in request.Entries)
            {
                // Null entries and entries without an order are rejected before any work starts,
                // which lets CreateRequestContext dereference entry.Order without checking.
                if (entry?.Order == null)
                {
                    throw new ArgumentException("One or more orders is null.");
                }
            }
        }
    }
}
