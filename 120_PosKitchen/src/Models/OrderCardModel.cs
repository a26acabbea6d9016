/*
 * Builds one kitchen order's card for a given view from the order itself and from that view's
 * settings in the kitchen state repository. Initialize must run first: it stores the order and
 * view id, copies the header fields, colours and fonts, and composes the footer.
 * GetUpdatedOrderCardRowModels then reads the stored order's current items on each call and asks
 * the card factory for one row model per item, modifier and note. Rows can therefore be rebuilt
 * without building the card again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Pos.Kitchen.Interfaces.DataAccess;
using Pos.Kitchen.Interfaces.Enums;
using Pos.Kitchen.Interfaces.Factories;
using Pos.Kitchen.Interfaces.Models;
using Pos.State.Interfaces;
using Pos.State.Kitchen;

namespace Pos.Kitchen.Models
{
    /// <summary>
    /// One kitchen order as a card of its view: header (title, destination, pickup time, icons),
    /// the rows of its unbumped items with their modifiers and notes, and a footer with the
    /// employee and total where the view shows them.
    /// </summary>
    public class OrderCardModel : IOrderCardModel
    {
        private readonly IOrderCardFactory _orderCardFactory;
        private readonly IKitchenStateRepository _stateRepository;
        /// <summary>
        /// Set only by Initialize; the row builder reads the order's current items through it, so
        /// rows cannot be built before Initialize has run.
        /// </summary>
        private IKitchenOrder _kitchenOrder;
        private int _viewId;

        public OrderCardModel(IKitchenStateRepository stateRepository, IOrderCardFactory orderCardFactory)
        {
            _stateRepository = stateRepository;
            _orderCardFactory = orderCardFactory;
        }

        public Color BackgroundColor { get; private set; }
        public Color BorderColor { get; private set; }
        public Color BumpNumberColor { get; private set; }
        public string BumpNumberFontName { get; private set; }
        public double BumpNumberOpacity { get; private set; }
        public string DestinationFontName { get; private set; }
        public double DestinationFontSize { get; private set; }
        public Color DestinationForegroundColor { get; private set; }
        public string DestinationName { get; private set; }
        public string FooterText { get; private set; }
        public bool IsDoubleSpacedRows { get; private set; }
        public bool IsRecalled { get; private set; }
        public int KitchenOrderId { get; private set; }
        public List<IOrderFormatModel> OrderFormatModels { get; private set; }
        public string OrderItemFontName { get; private set; }
        public double OrderItemFontSize { get; private set; }
        public string OrderTitle { get; private set; }
        public bool HasSequenceLeftArrow { get; private set; }
        public bool OutOfSequence { get; private set; }
        public string PickupTimeText { get; private set; }
        public Color RecallBorderColor { get; private set; }
        public DateTime SentTime { get; private set; }
        public bool ShowDestinationLabel { get; private set; }
        public bool ShowEmployeeName { get; private set; }
        public bool ShowLoyaltyIcon { get; private set; }
        public bool ShowOrderTotal { get; private set; }
        public bool ShowPaidIcon { get; private set; }
        public bool ShowPickupTime { get; private set; }
        public bool ShowSeatInformation { get; private set; }
        public Color UnsentItemColor { get; private set; }
        public bool UseAutoNumbering { get; private set; }

        public void Initialize(IKitchenOrder kitchenOrder, int viewId)
        {
            _kitchenOrder = kitchenOrder;
            _viewId = viewId;
            var viewState = _stateRepository.GetKitchenViewState(viewId);

            KitchenOrderId = kitchenOrder.Id;
            OrderTitle = kitchenOrder.OrderName;
            SentTime = kitchenOrder.SentTime;
            IsRecalled = kitchenOrder.IsRecalled;
            HasSequenceLeftArrow = kitchenOrder.HasSequenceLeftArrow;
            OutOfSequence = kitchenOrder.OutOfSequence;
            DestinationName = _stateRepository.GetDestinationName(kitchenOrder.DestinationId);
            DestinationForegroundColor = _stateRepository.GetDestinationForegroundColor(kitchenOrder.DestinationId);
            // Both conditions are needed: a future order without a pickup time shows no time, and
            // the text lookup runs only when a value exists.
            ShowPickupTime = kitchenOrder.IsFutureOrder && kitchenOrder.FutureOrderPickupTime.HasValue;
            PickupTimeText = ShowPickupTime ? _stateRepository.GetPickupTimeText(kitchenOrder.FutureOrderPickupTime.Value) : string.Empty;
            ShowLoyaltyIcon = kitchenOrder.IsCustomerAssigned;
            // The paid icon needs a payment at least once and nothing left owing; a part-paid
            // order whose balance is still above zero shows no icon.
            ShowPaidIcon = kitchenOrder.FirstPaidTime.HasValue && !kitchenOrder.HasBalanceAboveZero;
            OrderFormatModels = _stateRepository.GetOrderFormatModels(viewId);
            UseAutoNumbering = _stateRepository.UseAutoNumbering;

            BackgroundColor = viewState.OrderCardBackgroundColor;
            BorderColor = viewState.OrderCardBorderColor;
            BumpNumberColor = viewState.BumpNumberColor;
            BumpNumberFontName = viewState.BumpNumberFontName;
            BumpNumberOpacity = viewState.BumpNumberOpacity;
            DestinationFontName = viewState.DestinationFontName;
            DestinationFontSize = viewState.DestinationFontSize;
            IsDoubleSpacedRows = viewState.IsOrderCardRowsDoubleSpaced;
            OrderItemFontName = viewState.OrderItemFontName;
            OrderItemFontSize = viewState.OrderItemFontSize;
            RecallBorderColor = viewState.RecallOrderBorderColor;
            UnsentItemColor = viewState.UnsentOrderItemColor;
            ShowDestinationLabel = viewState.ShowDestinationLabel;
            ShowEmployeeName = viewState.ShowEmployeeName;
            ShowOrderTotal = viewState.ShowOrderTotal;
            ShowSeatInformation = viewState.ShowSeatInformation;

            // The footer holds the employee name, then the total in the current culture's currency
            // format, each only if the view shows it. Empty parts are dropped and the rest are
            // joined by two spaces. For example, with both shown, a name lookup returning an empty
            // string and a total of 12.5 give just "$12.50" under a US culture. With neither
            // shown, the footer is empty.
            var footer = new List<string>();
            if (ShowEmployeeName)
            {
                footer.Add(_stateRepository.GetEmployeeDisplayName(kitchenOrder.OwnerId));
            }

            if (ShowOrderTotal)
            {
                footer.Add(kitchenOrder.Total.ToString("C"));
            }

            FooterText = string.Join("  ", footer.Where(x => !string.IsNullOrEmpty(x)));
        }

        /// <summary>
        /// One row for each unbumped item, followed by a row for each of its modifiers (nested ones
        /// after their parent) and one for its note.
        /// </summary>
        public List<IOrderCardRowModel> GetUpdatedOrderCardRowModels()
        {
            var rows = new List<IOrderCardRowModel>();
            // ToList walks a copy of the items, and the cast requires every item to be a
            // KitchenOrderItem. Row indexes are 0-based positions on the card. An item A with
            // modifier M, M's own modifier N, and a note gives A=0, M=1, N=2 and note=3. Bumped
            // items take no index.
            foreach (KitchenOrderItem orderItem in _kitchenOrder.Items.ToList())
            {
                if (orderItem.IsBumped)
                {
                    continue;
                }

                rows.Add(_orderCardFactory.CreateOrderCardRowModel(_viewId, orderItem, rows.Count, RowType.Default));
                if (orderItem.Modifiers != null)
                {
                    AddModifierRows(rows, orderItem, orderItem.Modifiers);
                }

                // A note row is added only for a non-empty note, and it comes after all of the
                // item's modifier rows.
                if (!string.IsNullOrEmpty(orderItem.Note))
                {
                    rows.Add(_orderCardFactory.CreateOrderCardRowModel(_viewId, orderItem, rows.Count, RowType.Note));
                }
            }

            return rows;
        }

        /// <summary>
        /// Works depth first: each modifier's row is followed by its own nested modifiers before
        /// the next sibling, so nesting of any depth stays under its parent.
        /// </summary>
        private void AddModifierRows(List<IOrderCardRowModel> rows, KitchenOrderItem orderItem, KitchenOrderItemModifiers modifiers)
        {
            foreach (KitchenOrderItemModifier modifier in modifiers.Values)
            {
                // The modifier's ItemId goes in as the row's alternative item, so the row's
                // colours and blinking follow the modifier's item rather than the order item's.
                // The text is set here because the row model fills no description for modifier
                // rows.
                var row = _orderCardFactory.CreateOrderCardRowModel(_viewId, orderItem, rows.Count, RowType.Modifier, modifier.ItemId);
                row.DescriptionText = _stateRepository.GetModifierFullDescription(modifier);
                rows.Add(row);
                if (modifier.Modifiers != null && modifier.Modifiers.Count > 0)
                {
                    AddModifierRows(rows, orderItem, modifier.Modifiers);
                }
            }
        }

        public void Dispose()
        {
        }
    }
}
