/*
 * Moves orders from the outbox to the Data Feed in one pass: it reads the outgoing orders,
 * publishes them as one batch request, then deletes outbox records according to the result status.
 * PublishOutboxAsync drives the pass. Each helper catches its own exceptions, logs them and
 * reports failure through a null or false return. A true result means the outbox was empty, or
 * every order was published and its records were deleted.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;

namespace Par.DalneTo.TerminalComponents;

internal class OrderDataPublisher : IOutboxPublisher
{
    /// <summary>
    /// Base event id. Each error site adds its own offset, so every log call here has a distinct
    /// id; for example 25140 + 3 = 25143 for the partial-success error.
    /// </summary>
    private const int LogEventId = 25140;

    private readonly ILogger<OrderDataPublisher> _logger;

    private readonly IOrderDataFeedPublisher _orderDataFeedPublisher;

    private readonly IOutboxService _outboxService;

    [ExcludeFromCodeCoverage]
    public OrderDataPublisher ( IOutboxService outboxService, IOrderDataFeedPublisher orderDataFeedPublisher, ILogger < OrderDataPublisher > logger )
    {
        _outboxService = outboxService ?? throw new ArgumentNullException(nameof(outboxService));

        _orderDataFeedPublisher = orderDataFeedPublisher ?? throw new ArgumentNullException(nameof(orderDataFeedPublisher));

        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    /// <summary>
    /// Returns null rather than an empty list when the outbox read throws, so the caller can tell a
    /// failed read (false) from an empty outbox (true).
    /// </summary>
    private System.Collections.Generic.List < OutgoingOrder > GetOrders ()
    {
        try
        {
            var orderList = _outboxService.GetOutgoingOrders();

            return orderList;
        }
        catch ( Exception exception )
        {
            _logger.LogError(
                LogEventId,
                exception,
                "Error retrieving outgoing orders from the outbox.");

            return null;
        }
    }

    /// <summary>
    /// Runs when the result carries an exception that the helper classifies as an Amazon request
    /// exception. Although publishing failed, it deletes the order and event records of every order
    /// in the batch. A failure of that delete is only logged.
    /// </summary>
    private void HandleAmazonRequestExceptionResult (
        PublishOrdersResult publishResult,
        System.Collections.Generic.List < OutgoingOrder > outgoingOrders )
    {
        _logger.LogError(
            LogEventId + 1,
            publishResult.Exception,
            "Error (AWS) publishing orders to the Data Feed.");

        try
        {
            _outboxService.DeleteOrdersAndEvents(
                outgoingOrders.SelectMany(i => i.OrderRecordIds)
                    .ToArray(),
                outgoingOrders.SelectMany(i => i.EventRecordIds)
                    .ToArray());
        }
        catch ( Exception exception )
        {
            _logger.LogError(
                LogEventId + 2,
                exception,
                "Error deleting order and event records.");

            return;
        }
    }

    /// <summary>
    /// Deletes records only for orders whose published order Id is absent from FailedOrderIds, and
    /// leaves the records of failed orders undeleted. Example: orders with Ids 1, 2 and 3 and
    /// FailedOrderIds {2} delete the records of 1 and 3 only.
    /// </summary>
    private void HandlePartialSuccessResult (
        PublishOrdersResult publishResult,
        System.Collections.Generic.List < OutgoingOrder > outgoingOrders )
    {
        _logger.LogError(
            LogEventId + 3,
            publishResult.Exception,
            "Error publishing orders to the Data Feed (PartialSuccess).");

        // This is a lazy query, and it is enumerated twice below, once for each id array.
        var successfulOrders = outgoingOrders.Where(i => !publishResult.FailedOrderIds.Contains(i.OrderToPublish.Id));

        var successfulOrderRecordIds = successfulOrders.SelectMany(i => i.OrderRecordIds)
            .ToArray();

        var successfulEventRecordIds = successfulOrders.SelectMany(i => i.EventRecordIds)
            .ToArray();

        try
        {
            _outboxService.DeleteOrdersAndEvents(
                successfulOrderRecordIds,
                successfulEventRecordIds);
        }
        catch ( Exception exception )
        {
            _logger.LogError(
                LogEventId + 4,
                exception,
                "Error deleting records for successfully published orders and events.");

            return;
        }
    }

    /// <summary>
    /// Status checks run in a fixed order: Success, then the Amazon exception test, then
    /// PartialSuccess, then a catch-all failure. Because the exception test comes before
    /// PartialSuccess, a partial result that carries such an exception deletes every record, not
    /// only the successful ones. Only the Success path can return true.
    /// </summary>
    internal bool HandleResult (
        PublishOrdersResult publishResult,
        System.Collections.Generic.List < OutgoingOrder > outgoingOrders )
    {
        if ( publishResult.Status == PublishOrdersResultStatus.Success )
        {
            return HandleSuccessResult(outgoingOrders);
        }

        if ( AmazonExceptionHelper.IsAmazonRequestException(publishResult.Exception) )
        {
            HandleAmazonRequestExceptionResult(
                publishResult,
                outgoingOrders);

            return false;
        }

        if ( publishResult.Status == PublishOrdersResultStatus.PartialSuccess )
        {
            HandlePartialSuccessResult(
                publishResult,
                outgoingOrders);

            return false;
        }

        // For any other status nothing is deleted, so all records of the batch stay in place.
        _logger.LogError(
            LogEventId + 5,
            publishResult.Exception,
            "Error publishing orders to the Data Feed (Failure).");

        return false;
    }

    /// <summary>
    /// Returns true only when the delete succeeds. If the delete throws, the orders were published
    /// but their records remain, and false is reported.
    /// </summary>
    private bool HandleSuccessResult ( System.Collections.Generic.List < OutgoingOrder > outgoingOrders )
    {
        try
        {
            _outboxService.DeleteOrdersAndEvents(
                outgoingOrders.SelectMany(i => i.OrderRecordIds)
                    .ToArray(),
                outgoingOrders.SelectMany(i => i.EventRecordIds)
                    .ToArray());

            return true;
        }
        catch ( Exception exception )
        {
            _logger.LogError(
                LogEventId + 6,
                exception,
                "Error deleting records for successfully published orders and events.");

            return false;
        }
    }

    /// <summary>
    /// Builds one request holding one entry per outgoing order, in list order, and sends it as a
    /// single batch. Any exception from building or sending is logged and turned into null.
    /// </summary>
    private async Task < PublishOrdersResult > PublishOrdersAsync ( System.Collections.Generic.List < OutgoingOrder > orders )
    {
        try
        {
            var publishRequest = new PublishOrdersRequest();

            foreach ( var outgoingOrder in orders )
            {
                publishRequest.Entries.Add(
                    new PublishOrderEntry
                    {
                        Order = outgoingOrder.OrderToPublish
                    });
            }

            var publishResult = await _orderDataFeedPublisher.PublishOrdersAsync(publishRequest)
                .ConfigureAwait(false);

            return publishResult;
        }
        catch ( Exception exception )
        {
            _logger.LogError(
                LogEventId + 7,
                exception,
                "Unexpected error publishing orders.");

            return null;
        }
    }

    /// <summary>
    /// Returns true for an empty outbox without contacting the feed publisher. It returns false
    /// when the read fails, when the publish throws, or when the result is anything but a full
    /// success followed by a successful delete.
    /// </summary>
    public async Task < bool > PublishOutboxAsync ()
    {
        var orders = GetOrders();

        if ( orders == null )
        {
            return false;
        }

        if ( orders.Count == 0 )
        {
            return true;
        }

        var publishResult = await PublishOrdersAsync(orders);

        if ( publishResult == null )
        {
            return false;
        }

        var handleResult = HandleResult(
            publishResult,
            orders);

        return handleResult;
    }
}
