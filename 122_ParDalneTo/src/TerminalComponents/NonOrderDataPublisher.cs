/*
 * Drains the non-order outbox: it reads the pending batches, puts each non-empty one to Kinesis
 * through the request factory and the AWS client provider, and deletes a batch's records only
 * after its put succeeded. The first failure ends the pass, so that batch and the ones after it
 * wait for the next call.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Par.DalneTo.TerminalComponents
{
    /// <summary>
    /// Publishes the outbox's non-order data, one Kinesis record per business date, and deletes
    /// the records that were put.
    /// </summary>
    internal class NonOrderDataPublisher : IOutboxPublisher, INonOrderDataPublisher
    {
        private const int LogEventId = LogEventIds.NonOrderDataPublisher;

        private readonly IAwsClientProvider _awsClientProvider;
        private readonly ILogger<NonOrderDataPublisher> _logger;
        private readonly IOutboxService _outboxService;
        private readonly INonOrderDataKinesisRequestFactory _requestFactory;

        public NonOrderDataPublisher(IOutboxService outboxService, INonOrderDataKinesisRequestFactory requestFactory, IAwsClientProvider awsClientProvider,
            ILogger<NonOrderDataPublisher> logger)
        {
            _outboxService = outboxService ?? throw new ArgumentNullException(nameof(outboxService));
            _requestFactory = requestFactory ?? throw new ArgumentNullException(nameof(requestFactory));
            _awsClientProvider = awsClientProvider ?? throw new ArgumentNullException(nameof(awsClientProvider));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public async Task<bool> PublishOutboxAsync()
        {
            var nonOrders = _outboxService.GetOutgoingNonOrders();
            // A null list from the outbox service counts as failure; an empty list yields true
            // with nothing sent.
            if (nonOrders == null)
            {
                return false;
            }

            foreach (var nonOrder in nonOrders)
            {
                // Empty batches are skipped, and their records are not deleted by this pass.
                if (nonOrder.IsEmpty())
                {
                    continue;
                }

                var (success, exception) = await PutKinesisRecordAsync(nonOrder).ConfigureAwait(false);
                if (!success)
                {
                    _logger.LogError(LogEventId, exception, "Error publishing non-order data for {BusinessDate:yyyy-MM-dd}.", nonOrder.BusinessDate);
                    // Returning at the first failure keeps this batch and every later one in the
                    // outbox; batches already sent in this pass stay deleted.
                    return false;
                }

                // Deletion follows the successful put, so if the process stops between the two the
                // batch is sent again on a later pass rather than lost.
                _outboxService.DeleteNonOrders(nonOrder.RecordIds);
            }

            return true;
        }

        public async Task<(bool success, Exception exception)> PutKinesisRecordAsync(OutgoingNonOrder nonOrder)
        {
            try
            {
                var request = _requestFactory.CreateRequest(nonOrder);
                var (_, kinesisClient) = _awsClientProvider.GetAwsClients();
                await kinesisClient.PutRecordAsync(request).ConfigureAwait(false);
                // The exception slot is null on success; PublishOutboxAsync reads it only when
                // success is false.
                return (true, null!);
            }
            catch (Exception exception)
            {
                return (false, exception);
            }
        }
    }
}
