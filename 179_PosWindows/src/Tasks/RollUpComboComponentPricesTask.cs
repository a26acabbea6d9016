/*
 * Builds a copy of an order in which the prices of combo components marked for rollup are moved
 * onto their parent item. For each order item with active components, that is, not cleared and not
 * deleted, it looks up the item's component definitions in the location settings. It then adds
 * each rolled-up component's price to the parent and zeroes it on the component. The constructor
 * rejects a null order or null settings.
 */
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.Utilities;
using System.Linq;

namespace Pos.Windows.Tasks
{
    public class RollUpComboComponentPricesTask
    {
        private readonly Order _order;
        private readonly ILocationSettings _settings;

        public RollUpComboComponentPricesTask(Order order, ILocationSettings settings)
        {
            _order = Guard.ArgumentNotNull(order, "order");
            _settings = Guard.ArgumentNotNull(settings, "settings");
        }

        public Order Execute()
        {
            // All price changes are made on the clone, which is the returned order.
            var returnValue = _order.Clone();

            foreach (var orderItem in returnValue.Entries.OfType<OrderItem>())
            {
                if (returnValue.Entries.Items.Any(o => o.CompositeOrderItemId == orderItem.Id && (o.Cleared == false && o.Deleted == false)))
                {
                    // Components are processed in CompositeComponentId order.
                    var componentOrderItems = returnValue.Entries.Items.Where(i => i.CompositeOrderItemId == orderItem.Id && !i.Cleared && !i.Deleted).OrderBy(i => i.CompositeComponentId).ToList();

                    var item = _settings.Items.GetById(orderItem.ItemId);

                    foreach (var componentOrderItem in componentOrderItems)
                    {
                        // First throws if the item definition has no component with this id.
                        // Example: a parent at 5.00 with a rollup component at 1.00 and another
                        // component at 0.50 ends at 6.00; the first component becomes 0 and the
                        // second keeps 0.50.
                        if (item.Components.First(i => i.Id == componentOrderItem.CompositeComponentId).RollupPrice)
                        {
                            orderItem.Price += componentOrderItem.Price;
                            componentOrderItem.Price = 0;
                        }
                    }
                }
            }

            return returnValue;
        }
    }
}
