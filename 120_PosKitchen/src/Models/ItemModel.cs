/*
 * Takes a snapshot of one order item for display. Initialize copies the order's id, name and
 * destination, the item's state flags and note, and colours and fonts from the view's state, all
 * fetched through the kitchen state repository. Nothing is refreshed afterwards, so a changed item
 * needs a new Initialize call.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using Pos.Common.Mvvm.Base;
using Pos.Kitchen.Interfaces.DataAccess;
using Pos.Kitchen.Interfaces.Enums;
using Pos.Kitchen.Interfaces.Models;
using Pos.State.Interfaces;
using Pos.State.Kitchen;

namespace Pos.Kitchen.Models
{
    /// <summary>
    /// One item of a kitchen order in a view shown item by item: its order, state and the view's
    /// colours and fonts; the item display adds its modifiers.
    /// </summary>
    public class ItemModel : ComputedBindableBase, IItemModel
    {
        private readonly IKitchenStateRepository _stateRepository;

        public ItemModel(IKitchenStateRepository stateRepository)
        {
            _stateRepository = stateRepository;
        }

        public Color BackgroundColor { get; private set; }
        public string DestinationName { get; private set; }
        public Color EditedItemColor { get; private set; }
        public Color EditingItemColor { get; private set; }
        public Color HeldItemColor { get; private set; }
        public bool IsEditing { get; private set; }
        public bool IsFired { get; private set; }
        public bool IsHeld { get; private set; }
        public bool IsSent { get; private set; }
        public bool IsVoided { get; private set; }
        public Color ItemColor { get; private set; }
        /// <summary>
        /// The list starts empty and is never filled in this class.
        /// </summary>
        public List<IItemModifierModel> ItemModifierModels { get; } = new List<IItemModifierModel>();
        public string ItemName { get; private set; }
        public int KitchenOrderId { get; private set; }
        public Color ModifierColor { get; private set; }
        public string NoteText { get; private set; }
        public string OrderItemFontName { get; private set; }
        public double OrderItemFontSize { get; private set; }
        public int OrderItemId { get; private set; }
        public OrderItemType OrderItemType { get; private set; }
        public string OrderName { get; private set; }
        public Color SentItemColor { get; private set; }
        public DateTime SentTime { get; private set; }
        public Color UnsentItemColor { get; private set; }
        public bool UseItemColors { get; private set; }
        public int ViewId { get; private set; }
        public Color VoidedItemColor { get; private set; }
        public bool WasEdited { get; private set; }

        /// <summary>
        /// kitchenOrderItem must be a KitchenOrderItem, because the cast throws
        /// InvalidCastException for any other IKitchenOrderItem. kitchenOrder supplies only the id,
        /// the name and the destination.
        /// </summary>
        public void Initialize(int viewId, IKitchenOrderItem kitchenOrderItem, IKitchenOrder kitchenOrder)
        {
            // The view state's colours and fonts are defaults unless its own Initialize has
            // already run.
            var viewState = _stateRepository.GetKitchenViewState(viewId);
            var orderItem = (KitchenOrderItem)kitchenOrderItem;

            ViewId = viewId;
            KitchenOrderId = kitchenOrder.Id;
            OrderName = kitchenOrder.OrderName;
            DestinationName = _stateRepository.GetDestinationName(kitchenOrder.DestinationId);
            OrderItemId = orderItem.Id;
            // The type is always OrderItem, because this method builds no other OrderItemType.
            OrderItemType = OrderItemType.OrderItem;
            // The displayed name comes from the repository for this view, given the item's
            // description and item id, rather than from the raw description.
            ItemName = _stateRepository.GetKitchenItemDescription(viewId, orderItem.Description, orderItem.ItemId);
            NoteText = orderItem.Note;
            SentTime = orderItem.SentTime;
            IsEditing = orderItem.IsEditing;
            IsFired = orderItem.IsFired;
            IsHeld = orderItem.IsHeld;
            IsSent = orderItem.IsSent;
            IsVoided = orderItem.Voided;
            WasEdited = orderItem.WasEdited;
            UseItemColors = _stateRepository.UseItemColors;

            // Background and foreground colours are looked up by item id, while the state colours
            // below come from the view. UseItemColors is left for readers to decide which set to
            // use.
            BackgroundColor = _stateRepository.GetItemBackgroundColor(orderItem.ItemId);
            ItemColor = _stateRepository.GetItemForegroundColor(orderItem.ItemId);
            // In KitchenViewState these getters return EditedOrderItemColor and
            // EditingOrderItemColor.
            EditedItemColor = viewState.GetEditedItemColor();
            EditingItemColor = viewState.GetEditingItemColor();
            HeldItemColor = viewState.HeldOrderItemColor;
            ModifierColor = viewState.ModifierOrderItemColor;
            SentItemColor = viewState.SentOrderItemColor;
            UnsentItemColor = viewState.UnsentOrderItemColor;
            VoidedItemColor = viewState.VoidedOrderItemColor;
            OrderItemFontName = viewState.OrderItemFontName;
            OrderItemFontSize = viewState.OrderItemFontSize;
        }

        public void Dispose()
        {
        }
    }
}
