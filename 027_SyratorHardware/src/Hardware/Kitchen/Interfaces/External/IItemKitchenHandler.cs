using System.Collections.Generic;
using Pos;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;

namespace Hardware.Kitchen.Interfaces.External
{
    /// <summary>
    /// Sends order lines, their deletes and notes to the kitchen.
    /// </summary>
    public interface IItemKitchenHandler
    {
        void DeleteItem(int orderId, int orderItemId);
        void DeleteItem(IState state, Order order, OrderEntry orderEntry, bool useOnTheFly, bool sendTotalCommand = false);
        void OrderItem(ILocationSettings locationSettings, Order order, OrderItem orderItem);
        void SetItemNote(int orderId, int parentId, int itemId, string description, int videoGroupId, int seat, int itemNumber);
        void ModifyItemNote(int orderId, int parentId, int itemId, int videoGroupId, int seat, int itemNumber, string description);
    }
}
