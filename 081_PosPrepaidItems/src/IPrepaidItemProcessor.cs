/*
 * Contract for activating or deactivating an order item, or preauthorizing from a property bag,
 * each returning a PrepaidItemProcessorResult.
 */
using System.Collections.Generic;
using Pos.State.Ordering;

namespace Pos.PrepaidItems
{
    public interface IPrepaidItemProcessor
    {
        PrepaidItemProcessorResult ActivateItem(OrderItem orderItem);

        PrepaidItemProcessorResult DeactivateItem(OrderItem orderItem);

        PrepaidItemProcessorResult PreauthorizeItem(IDictionary<string, object> propertyBag);
    }
}
