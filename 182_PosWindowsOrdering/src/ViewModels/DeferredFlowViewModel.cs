/*
 * Tracks which item of the current order is being walked through the deferred-modifier flow and
 * keeps that item selected in the order list. Initialize either starts the flow, taking the first
 * deferred item reported by the client data set, or marks the view model out of flow around a
 * caller-supplied item. LoadModifierWindow then opens the modifier editor for DeferredOrderItem,
 * so Initialize must run first. Reset ends the flow and records the finished item's Id in
 * PriorDeferredItemId.
 */
using System.Linq;
using Pos.Common.Mvvm.Base;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;

namespace Pos.Windows.Ordering.ViewModels
{
    public class DeferredFlowViewModel : ComputedBindableBase
    {
        public OrderItemBase DeferredOrderItem { get; private set; }

        public bool IsDeferredModifierFlowActive { get; private set; }

        public bool IsOutOfFlow { get; set; }

        public int PriorDeferredItemId { get; private set; }

        public DeferredFlowViewModel()
        {
            IsDeferredModifierFlowActive = false;
        }

        private OrderItemBase GetNextItemWithDeferredModifiers(int? orderItemId = null)
        {
            var deferredOrderItems = ((DataSet)PosWindowsClient.ClientInterface).GetDeferredOrderItems(OrderController.GetCurrent());
            return orderItemId.HasValue
                ? deferredOrderItems.FirstOrDefault(x => x.OrderItem.Id == orderItemId)?.OrderItem
                : deferredOrderItems.FirstOrDefault()?.OrderItem;
        }

        public void Initialize(OrderItem orderItem = null)
        {

            // The flow starts only when an order is current and either no item was passed or the
            // passed item has no deferred modifiers; a passed item that has deferred modifiers, or
            // a missing order, takes the out-of-flow branch instead.
            if (OrderController.GetCurrent() != null && (orderItem == null || !orderItem.HasDeferredModifiers()))
            {
                IsDeferredModifierFlowActive = true;
                IsOutOfFlow = false;
                // This may be null when nothing is deferred; the PriorDeferredItemId step below
                // reads its Id only when it is set.
                DeferredOrderItem = GetNextItemWithDeferredModifiers();
                // Clearing both item and gift card selections first leaves the deferred item as
                // the only highlighted entry.
                OrderingMainView.Instance.OrderList.ClearSelectedOrderItems();
                OrderingMainView.Instance.OrderList.ClearSelectedGiftCards();
                // DeferredOrderItem is typed as OrderItemBase, and only an OrderItem can be
                // selected; a null item also fails this check, so nothing is selected.
                if(DeferredOrderItem is OrderItem )
                    OrderingMainView.Instance.OrderList.SelectOrderItem(DeferredOrderItem as OrderItem);

                // The Id is recorded only while PriorDeferredItemId is still 0, so later
                // Initialize calls keep the first value until Reset overwrites it.
                if(PriorDeferredItemId == 0 && DeferredOrderItem != null)
                    PriorDeferredItemId = DeferredOrderItem.Id; 
            }
            else
            {
                IsDeferredModifierFlowActive = false;
                IsOutOfFlow = true;
                DeferredOrderItem = orderItem;
            }
        }

        private bool isInFlow(int? orderItemId = null)
        {
            if (!orderItemId.HasValue)
                return true; 

            var orderItem = ((DataSet)PosWindowsClient.ClientInterface).GetDeferredOrderItems(OrderController.GetCurrent()).First();
            

            return orderItem.OrderItem.Id == orderItemId;
        }

        public bool LoadModifierWindow()
        {
            // Requires DeferredOrderItem to be set; with null, reading Id throws
            // NullReferenceException.
            return OrderingFunctionHelper.ModifyOrderItem(OrderController.GetCurrent(), DeferredOrderItem.Id, 0);
        }

        public void Reset()
        {
            IsDeferredModifierFlowActive = false;
            // Stores the finished item's Id, or 0 when no item was active, before the item is
            // cleared.
            PriorDeferredItemId = DeferredOrderItem?.Id ?? 0;
            DeferredOrderItem = null;
        }
    }
}
