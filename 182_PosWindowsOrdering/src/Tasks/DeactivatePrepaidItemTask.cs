/*
 * Asks the prepaid item processor to deactivate one order item and keeps its result. Result stays
 * null and WasItemDeactivated false until Execute runs.
 */
using Pos.PrepaidItems;
using Pos.State.Ordering;
using Pos.Utilities;

namespace Pos.Windows.Ordering.Tasks
{
    public class DeactivatePrepaidItemTask
    {
        private readonly OrderItem _orderItem;
        private readonly IPrepaidItemProcessor _prepaidItemProcessor;

        private PrepaidItemProcessorResult _result;
        private bool _wasItemDeactivated;

        public PrepaidItemProcessorResult Result
        {
            get { return _result; }
        }

        public bool WasItemDeactivated
        {
            get { return _wasItemDeactivated; }
        }

        internal DeactivatePrepaidItemTask(OrderItem orderItem, IPrepaidItemProcessor prepaidItemProcessor)
        {
            _orderItem = Guard.ArgumentNotNull(orderItem, "orderItem");
            _prepaidItemProcessor = Guard.ArgumentNotNull(prepaidItemProcessor, "prepaidItemProcessor");
        }

        public void Execute()
        {
            _result = _prepaidItemProcessor.DeactivateItem(_orderItem);
            // Any result code other than Success leaves the flag false, though Result still holds
            // the processor's outcome.
            _wasItemDeactivated = _result.ResultCode == PrepaidItemProcessorResultCode.Success;
        }
    }
}
