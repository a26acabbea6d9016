/*
 * Fills the display state of one order card row from its order item, the view's settings and
 * per-item settings in the repository. Initialize runs once per row. Status flags such as held,
 * sent, voided and edited come from the order item for every row type, so modifier and note rows
 * share their item's state. Colours, blinking and the description lookup use the row's own item
 * id. Only the three text properties go through SetProperty; the rest are fixed once Initialize
 * has run.
 */
using System;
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
    /// One row of an order card: an item's own row (description and quantity), one of its modifiers
    /// (the card sets the modifier's text) or its note, with the view's colours and fonts.
    /// </summary>
    public class OrderCardRowModel : ComputedBindableBase, IOrderCardRowModel
    {
        private readonly IKitchenStateRepository _stateRepository;
        private string _descriptionText;
        private string _modifierIndicatorText;
        private string _quantityText;

        public OrderCardRowModel(IKitchenStateRepository stateRepository)
        {
            _stateRepository = stateRepository;
        }

        public string DescriptionText { get => _descriptionText; set => SetProperty(ref _descriptionText, value); }
        public Color EditedItemColor { get; private set; }
        public Color EditingItemColor { get; private set; }
        public Color HeldItemColor { get; private set; }
        public bool IsEditing { get; private set; }
        public bool IsHeld { get; private set; }
        public bool IsSent { get; private set; }
        public bool IsVoided { get; private set; }
        public Color ItemForegroundColor { get; private set; }
        public string ModifierIndicatorText { get => _modifierIndicatorText; set => SetProperty(ref _modifierIndicatorText, value); }
        public Color ModifierItemColor { get; private set; }
        public Color OrderItemBackgroundColor { get; private set; }
        public string OrderItemFontName { get; private set; }
        public double OrderItemFontSize { get; private set; }
        public string QuantityText { get => _quantityText; set => SetProperty(ref _quantityText, value); }
        public RowType RowType { get; private set; }
        public Color SentItemColor { get; private set; }
        public bool ShowCompleteIcon { get; private set; }
        public bool ShowFireIcon { get; private set; }
        public bool ShowSeatInformation { get; private set; }
        public Color UnsentItemColor { get; private set; }
        public bool UseAutoNumbering { get; private set; }
        public bool UseBlinkingAnimation { get; private set; }
        public bool UseItemColors { get; private set; }
        public Color VoidedItemColor { get; private set; }
        public bool WasEdited { get; private set; }

        public void Initialize(int viewId, IKitchenOrderItem kitchenOrderItem, RowType rowType, int alternativeItemId)
        {
            var viewState = _stateRepository.GetKitchenViewState(viewId);
            // The cast requires the concrete KitchenOrderItem; any other IKitchenOrderItem type
            // throws InvalidCastException.
            var orderItem = (KitchenOrderItem)kitchenOrderItem;
            // Zero means no alternative. A modifier row passes its modifier's item id; otherwise
            // the order item's own id is used.
            var itemId = alternativeItemId != 0 ? alternativeItemId : orderItem.ItemId;

            RowType = rowType;
            IsEditing = orderItem.IsEditing;
            IsHeld = orderItem.IsHeld;
            IsSent = orderItem.IsSent;
            IsVoided = orderItem.Voided;
            WasEdited = orderItem.WasEdited;
            // The complete and fire icons go on the item's own row only, never on its modifier or
            // note rows.
            ShowCompleteIcon = rowType == RowType.Default && orderItem.IsComplete;
            ShowFireIcon = rowType == RowType.Default && orderItem.IsFired;
            // Seat information needs both the view setting and the item's own flag.
            ShowSeatInformation = viewState.ShowSeatInformation && orderItem.ShowSeatInformation;
            UseAutoNumbering = _stateRepository.UseAutoNumbering;
            UseItemColors = _stateRepository.UseItemColors;
            // Blinking is looked up per item id, so a modifier row blinks according to its
            // modifier's item.
            UseBlinkingAnimation = _stateRepository.IsItemBlinking(itemId);

            EditedItemColor = viewState.GetEditedItemColor();
            EditingItemColor = viewState.GetEditingItemColor();
            HeldItemColor = viewState.HeldOrderItemColor;
            ModifierItemColor = viewState.ModifierOrderItemColor;
            SentItemColor = viewState.SentOrderItemColor;
            UnsentItemColor = viewState.UnsentOrderItemColor;
            VoidedItemColor = viewState.VoidedOrderItemColor;
            ItemForegroundColor = _stateRepository.GetItemForegroundColor(itemId);
            OrderItemBackgroundColor = _stateRepository.GetItemBackgroundColor(itemId);
            OrderItemFontName = viewState.OrderItemFontName;
            OrderItemFontSize = viewState.OrderItemFontSize;

            // Modifier rows match no case and get no description here; the order card sets it
            // after creation.
            switch (rowType)
            {
                case RowType.Default:
                    DescriptionText = _stateRepository.GetKitchenItemDescription(viewId, orderItem.Description, itemId);
                    // With auto numbering on and a number above zero, the quantity column shows
                    // prefix and number: prefix "A" and number 12 give "A12". Otherwise it shows
                    // the plain quantity, e.g. "2".
                    QuantityText = UseAutoNumbering && orderItem.AutoNumber > 0
                        ? $"{orderItem.AutoNumberPrefix}{orderItem.AutoNumber}"
                        : orderItem.Quantity.ToString();
                    // Only an edited item's row carries the repository's modifier indicator text;
                    // other rows get an empty string.
                    ModifierIndicatorText = orderItem.WasEdited ? _stateRepository.ModifierIndicatorText : string.Empty;
                    break;
                case RowType.Note:
                    DescriptionText = orderItem.Note;
                    break;
            }
        }

        public void Dispose()
        {
        }
    }
}
