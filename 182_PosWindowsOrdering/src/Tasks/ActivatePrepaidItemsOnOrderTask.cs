/*
 * Activates the prepaid items on one order that still need it and records what the prepaid item
 * processor returned for each. Execute does nothing when the configured processor is None.
 * Otherwise it filters the order's entries down to live, prepaid, not-yet-activated items and
 * calls ActivateItem once per item, adding one Result per call to Results.
 */
using Pos.PrepaidItems;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Windows.Ordering.Tasks
{
    public class ActivatePrepaidItemsOnOrderTask
    {
        /// <summary>
        /// Pairs an order item with the processor's outcome for it; only this task builds one.
        /// </summary>
        public class Result
        {
            private readonly OrderItem _orderItem;
            private readonly PrepaidItemProcessorResult _processorResult;

            public OrderItem OrderItem
            {
                get { return _orderItem; }
            }

            public PrepaidItemProcessorResult ProcessorResult
            {
                get { return _processorResult; }
            }

            internal Result(OrderItem orderItem, PrepaidItemProcessorResult processorResult)
            {
                _orderItem = orderItem;
                _processorResult = processorResult;
            }
        }

        private readonly ILocationSettings _settings;
        private readonly Order _order;
        private readonly IPrepaidItemProcessor _prepaidItemProcessor;
        /// <summary>
        /// Never cleared, so a second Execute adds to the results of the first.
        /// </summary>
        private readonly List<Result> _results = new List<Result>();

        private List<OrderItem> _relevantOrderItems;

        /// <summary>
        /// Read from the location settings on each access, not cached.
        /// </summary>
        private Pos.PrepaidItemProcessor Processor
        {
            get { return _settings.Options.PrepaidItem.Processor; }
        }

        public IEnumerable<Result> Results
        {
            get { return _results; }
        }

        internal ActivatePrepaidItemsOnOrderTask(Order order, ILocationSettings settings, IPrepaidItemProcessor prepaidItemProcessor)
        {
            _settings = Guard.ArgumentNotNull(settings, "settings");
            _prepaidItemProcessor = Guard.ArgumentNotNull(prepaidItemProcessor, "prepaidItemProcessor");
            _order = Guard.ArgumentNotNull(order, "order");
        }

        private Result ActivateOrderItem(OrderItem orderItem)
        {
            PrepaidItemProcessorResult processorResult = _prepaidItemProcessor.ActivateItem(orderItem);
            return new Result(orderItem, processorResult);
        }

        /// <summary>
        /// For each relevant order item, if the Prepaid Item Processor is enabled, attempt to activate.
        /// </summary>
        public void Execute()
        {
            // Skip if the processor is disabled.
            if (Processor == PrepaidItemProcessor.None)
            {
                return;
            }

            _relevantOrderItems = GetRelevantOrderItems();

            if (_relevantOrderItems.Count == 0)
            {
                return;
            }

            // Items are processed in entry order, and a result code that is not a success does not
            // stop the loop.
            foreach (OrderItem orderItem in _relevantOrderItems)
            {
                Result result = ActivateOrderItem(orderItem);
                _results.Add(result);
            }
        }

        /// <summary>
        /// Get the order items we need to process: items that are not cleared, deleted or voided,
        /// are Prepaid Items and have not yet been activated.
        /// </summary>
        private List<OrderItem> GetRelevantOrderItems()
        {
            // Example: an order with a voided prepaid item, an activated prepaid item and an
            // unactivated prepaid item yields only the third, so one activation is attempted.
            IEnumerable<OrderItem> orderItems = _order.Entries.OfType<OrderItem>().Where(i => !i.Cleared && !i.Deleted && !i.Voided);

            List<OrderItem> relevantOrderItems = new List<OrderItem>();

            foreach (OrderItem orderItem in orderItems)
            {
                if (!OrderingPrepaidItemHelper.IsPrepaidItem(orderItem))
                {
                    continue;
                }

                if (PrepaidItemHelper.GetIsPrepaidItemActivated(orderItem))
                {
                    continue;
                }

                relevantOrderItems.Add(orderItem);
            }

            return relevantOrderItems;
        }
    }
}
