/*
 * Holds one row of an order card, copied once from its row model, and picks the row's text colour
 * from the item's sent, held, voided, editing and edited states. Only CellIndex and the foreground
 * colour raise change notifications; the other properties are fixed when Initialize runs. Dispose
 * only marks the row, which lets the owning card skip rows that are already disposed.
 */
using System;
using System.Windows.Media;
using Pos.Common.Mvvm.Base;
using Pos.Kitchen.Interfaces.Enums;
using Pos.Kitchen.Interfaces.Models;
using Pos.Kitchen.Interfaces.ViewModels;

namespace Pos.Kitchen.ViewModel
{
    /// <inheritdoc cref="IOrderCardRowViewModel" />
    public class OrderCardRowViewModel : ComputedBindableBase, IOrderCardRowViewModel
    {
        /// <summary>
        /// Raises a change notification, so bindings follow it when it is set after Initialize.
        /// </summary>
        private int _cellIndex;
        private Color _orderItemForegroundColor;

        public int CellIndex { get => _cellIndex; set => SetProperty(ref _cellIndex, value); }
        public string DescriptionText { get; private set; }
        public bool IsDisposed { get; private set; }
        public string ModifierIndicatorText { get; private set; }
        public Color OrderItemBackgroundColor { get; private set; }
        public string OrderItemFontName { get; private set; }
        public double OrderItemFontSize { get; private set; }
        public Color OrderItemForegroundColor { get => _orderItemForegroundColor; set => SetProperty(ref _orderItemForegroundColor, value); }
        public string QuantityText { get; private set; }
        public RowType RowType { get; private set; }
        public bool ShowCompleteIcon { get; private set; }
        public bool ShowFireIcon { get; private set; }
        public bool UseBlinkingAnimation { get; private set; }
        public bool UseItemColors { get; private set; }

        public void Initialize(IOrderCardRowModel model)
        {
            RowType = model.RowType;
            DescriptionText = model.DescriptionText;
            ModifierIndicatorText = model.ModifierIndicatorText;
            QuantityText = model.QuantityText;
            OrderItemBackgroundColor = model.OrderItemBackgroundColor;
            OrderItemFontName = model.OrderItemFontName;
            OrderItemFontSize = model.OrderItemFontSize;
            ShowCompleteIcon = model.ShowCompleteIcon;
            ShowFireIcon = model.ShowFireIcon;
            UseBlinkingAnimation = model.UseBlinkingAnimation;
            UseItemColors = model.UseItemColors;
            OrderItemForegroundColor = GetForegroundColor(model);
        }

        /// <summary>
        /// The same order of states as an item in the item view: voided, editing, item colour,
        /// edited, sent; unsent rows show held or unsent; modifiers and notes the modifier colour.
        /// </summary>
        private static Color GetForegroundColor(IOrderCardRowModel model)
        {
            // Modifier and note rows take the editing colour only when they are both sent and
            // being edited; otherwise the edited colour comes before the modifier colour.
            if (model.RowType != RowType.Default)
            {
                if (model.IsSent && model.IsEditing)
                {
                    return model.EditingItemColor;
                }

                return model.WasEdited ? model.EditedItemColor : model.ModifierItemColor;
            }

            // Unsent is checked before voided, so an unsent row never shows the voided colour, and
            // held takes precedence over unsent.
            if (!model.IsSent)
            {
                return model.IsHeld ? model.HeldItemColor : model.UnsentItemColor;
            }

            if (model.IsVoided)
            {
                return model.VoidedItemColor;
            }

            if (model.IsEditing)
            {
                return model.EditingItemColor;
            }

            // Item colours take precedence over the edited and sent colours but not over voided or
            // editing: a sent row being edited with item colours on shows EditingItemColor.
            if (model.UseItemColors)
            {
                return model.ItemForegroundColor;
            }

            return model.WasEdited ? model.EditedItemColor : model.SentItemColor;
        }

        public void Dispose()
        {
            // Only the flag changes; OrderCardViewModel reads it so that each row is disposed
            // once.
            IsDisposed = true;
        }
    }
}
