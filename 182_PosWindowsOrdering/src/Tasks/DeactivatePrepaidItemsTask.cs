/*
 * Deactivates a batch of prepaid order items, running one DeactivatePrepaidItemTask per item from
 * the task factory and collecting a result for each. Each result carries the item, the processor
 * result, the item's success flag and an additional-data change captured from the item after its
 * task ran. Success is true only when every collected result succeeded.
 */
using Pos.PrepaidItems;
using Pos.State;
using Pos.State.Data;
using Pos.State.Ordering;
using Pos.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Windows.Ordering.Tasks
{
    public class DeactivatePrepaidItemsTask
    {
        public class DeactivatePrepaidItemResult
        {
            private readonly OrderItemAdditionalDataChange _additionalDataChanges;
            private readonly OrderItem _orderItem;
            private readonly PrepaidItemProcessorResult _result;
            private readonly bool _success;

            public OrderItemAdditionalDataChange AdditionalDataChanges
            {
                get { return _additionalDataChanges; }
            }

            public OrderItem OrderItem
            {
                get { return _orderItem; }
            }

            public PrepaidItemProcessorResult Result
            {
                get { return _result; }
            }

            public bool Success
            {
                get { return _success; }
            }

            internal DeactivatePrepaidItemResult(OrderItem orderItem, OrderItemAdditionalDataChange additionalDataChanges, PrepaidItemProcessorResult result, bool success)
            {
                _additionalDataChanges = additionalDataChanges;
                _orderItem = orderItem;
                _result = result;
                _success = success;
            }
        }

        private readonly OrderItem[] _orderItems;
        private readonly List<DeactivatePrepaidItemResult> _results = new List<DeactivatePrepaidItemResult>();
        private bool _success;
        private readonly IOrderingTaskFactory _taskFactory;

        public IEnumerable<DeactivatePrepaidItemResult> Results
        {
            get { return _results; }
        }

        public bool Success
        {
            get { return _success; }
        }

        internal DeactivatePrepaidItemsTask(IEnumerable<OrderItem> orderItems, IOrderingTaskFactory taskFactory)
        {
            Guard.ArgumentNotNullOrEmpty(orderItems, "orderItems");
            // The items are copied to an array, so later changes to the passed sequence do not
            // change what Execute processes.
            _orderItems = orderItems.ToArray();
            _taskFactory = Guard.ArgumentNotNull(taskFactory, "taskFactory");
        }

        public void Execute()
        {
            // Deactivate all [voided] prepaid items.
            foreach (OrderItem orderItem in _orderItems)
            {
                DeactivatePrepaidItemTask task = _taskFactory.CreateDeactivatePrepaidItemTask(orderItem);
                task.Execute();

                // The additional-data change is built after task.Execute, so it holds the item's
                // Id and AdditionalData as deactivation left them.
                DeactivatePrepaidItemResult result = new DeactivatePrepaidItemResult(orderItem, new OrderItemAdditionalDataChange(orderItem.Id, orderItem.AdditionalData), task.Result, task.WasItemDeactivated);
                _results.Add(result);
            }

            // Every item is attempted regardless of earlier failures; with two items where the
            // second fails, Results has two entries and Success is false.
            _success = _results.All(i => i.Success);
        }
    }
}
