using System.Collections.Generic;
using Pos;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;

namespace Hardware.Kitchen.Interfaces.External
{
    /// <summary>
    /// Sends the modifiers of order lines to the kitchen.
    /// </summary>
    public interface IModifierKitchenHandler
    {
        void DeleteItemModifier(IState dataSet, long orderId, int orderItemId);
        void OrderItemChild(int orderId, int parentId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort, int itemNumber);
        void OrderItemModifier(ILocationSettings locationSettings, Order order, OrderItemModifier orderItemModifier, int parentId, int parentVideoGroupId, int person);
        void OrderModifiedItemModifier(ILocationSettings locationSettings, Order order, OrderItemModifier orderItemModifier, int parentId, int parentVideoGroupId, int person);
        void OrderModifiedItemChild(int orderId, int parentId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort, int itemNumber);
    }
}
