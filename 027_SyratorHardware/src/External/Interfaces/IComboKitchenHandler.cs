using System.Collections.Generic;
using Pos;
using Pos.Settings;
using Pos.State;
using Pos.State.Events;
using Pos.State.Ordering;

namespace Syrator.Hardware.External.Interfaces
{
    /// <summary>
    /// Sends combos (made, broken, deleted, auto-applied) to the kitchen.
    /// </summary>
    public interface IComboKitchenHandler
    {
        void ProcessAutoApplyComboOrder(ILocationSettings locationSettings, Order order, OrderItems triggeredAutoApplyOrderItems);
        void ProcessBreakComboOrder(ComboBrokenEvent comboBrokenEvent, IState dataSet, IState preModifiedState, bool useOnTheFly);
        void ProcessMakeComboOrder(IState dataSet, ComboMadeEvent comboMadeEvent, IState preModifiedState = null);
        void ProcessOrderToComboOrder(ILocationSettings locationSettings, Order order, OrderItem parentOrderItem, OrderItems comboChildOrderItems);
        void ProcessComboDeletedOrder(IState dataSet, IState preModifiedState, Order order, IEnumerable<OrderItem> applicableOrderEntries, long orderId, bool useOnTheFly);
        void ProcessOrderChildComboItems(ILocationSettings locationSettings, Order order, OrderItem parentOrderItem, OrderItems comboChildItems);
        void ProcessOrderCombo(ILocationSettings locationSettings, Order order, OrderItem parentOrderItem, OrderItems comboChildItems);
    }
}
