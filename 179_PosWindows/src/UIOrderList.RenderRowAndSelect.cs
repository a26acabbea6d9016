/*
 * Renders the current page of the order list by filling the text blocks, borders and rectangles
 * already in the label grid, found by row and column, from each page mapping's render entries. It
 * also resets the order panel, selects order items, and lays out the current page of order panel
 * buttons. Selection first moves `_currentPage` to the page that holds the item and re-renders
 * through `ShowCurrentPage`, and only then looks up the item's rows in `_pages` and
 * `_itemRowMappings` for that page. Rendering and selection share `_currentPage`, `_pages` and
 * `_itemRowMappings`, and the panel methods share `_orderPanelPages` and `_currentOrderPage`.
 */
using Syrator;
using Syrator.Windows;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows.Controls.OrderList;
using Pos.Windows.Interfaces;
using Pos.Windows.Models;
using Pos.Windows.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Extensions.Logging;

namespace Pos.Windows
{
    /// <summary>
    /// Interaction logic for UIOrderList.xaml
    /// </summary>
    public partial class UIOrderList : BaseUserControl, IUIControl
    {
        /// <summary>
        /// Creates no controls and only updates the ones in `_labelGrid` for each grid row listed
        /// for the current page. `renderCount` is an index into `RenderMap` that runs across all
        /// pages, and `row` is advanced once for each row that gets filled.
        /// </summary>
        private void RenderRow(ref int row, PageMapping pageMap)
        {
            // With no rows listed for the current page, nothing is rendered and `row` is left as
            // it was.
            if (!pageMap.PageMap.ContainsKey(_currentPage)) return;

            var rows = pageMap.PageMap[_currentPage];
            var renderCount = 0;
            // Only keys below the current page count, since their rows come before this page in
            // `RenderMap`.
            var pageKeys = pageMap.PageMap.Keys.Where(k => k < _currentPage);
            var clientInterface = PosWindowsClient.ClientInterface;
            Job currentJob = null;
            var currentEmployeeState = clientInterface.CurrentEmployeeState;
            if (currentEmployeeState?.CurrentJob != null)
            {
                // The job is needed only for `GroupItemsBySeat`, so when the employee has no
                // current job, seat grouping is skipped.
                currentJob = (Job)clientInterface.Settings.Jobs.GetById((int)currentEmployeeState.CurrentJob.JobId);
            }

            // Example: if pages 0 and 1 hold 5 and 4 rows, rendering page 2 starts reading
            // `RenderMap` at index 9.
            foreach (var prevPage in pageKeys)
            {
                renderCount += pageMap.PageMap[prevPage].Count;
            }

            foreach (var currentRow in rows)
            {
                // The default brush stays in place for gift cards and for item types not handled
                // below.
                var brush = BrushHolder.ItemStateDefaultBrush;
                if (pageMap.RenderMap.ContainsKey(renderCount))
                {
                    if (pageMap.RenderMap[renderCount].Item is OrderItem)
                    {
                        brush = BrushHolder.GetColorBrushByItemState((OrderItem)pageMap.RenderMap[renderCount].Item);
                    }
                    else if (pageMap.RenderMap[renderCount].Item is OrderItemModifier)
                    {
                        // A modifier row has no state of its own to colour by, so it takes the
                        // colour of the mapping's item when that item is an `OrderItem`.
                        if (pageMap.Item is OrderItem)
                        {
                            brush = BrushHolder.GetColorBrushByItemState((OrderItem)pageMap.Item);
                        }
                    }
                    else if (pageMap.RenderMap[renderCount].Item is DeferredModifier && _instoreFeatureFlagService.GetValue("Register.HighlightUnfulfilledDeferredModifiers"))
                    {
                        // Highlight rendered deferred modifiers that are in an unfulfilled state.
                        var labelRowRectangle = _labelGrid.Children
                            .OfType<Rectangle>()
                            .Where(t => Grid.GetRow(t) == currentRow)
                            .FirstOrDefault();
                        // Unfulfilled deferred modifiers are marked by filling the row's
                        // background rectangle, while their text keeps the default brush.
                        if (labelRowRectangle is not null)
                        {
                            var stateBrush = BrushHolder.DeferredModifiersHighlightBrush;
                            stateBrush.Freeze();
                            labelRowRectangle.Fill = stateBrush;
                        }
                    }
                    else if (pageMap.RenderMap[renderCount].Item is OrderGiftCard)
                    {
                        brush = BrushHolder.ItemStateDefaultBrush;
                    }
                }
                else
                {
                    // With no render entry at this index, only the brush is chosen, and the text
                    // filling below is skipped because it also needs a render entry.
                    if (pageMap.Item is OrderItem)
                    {
                        brush = BrushHolder.GetColorBrushByItemState((OrderItem)pageMap.Item);
                    }
                    else if (pageMap.Item is OrderGiftCard)
                    {
                        brush = BrushHolder.ItemStateDefaultBrush;
                    }
                }

                // Discount within a pair or mod pair
                var discountWithinPair = false;
                if (pageMap.RenderMap.ContainsKey(renderCount))
                {
                    // A two-part entry holds a label and a price with no quantity, while a
                    // three-part entry holds label, quantity and price.
                    discountWithinPair = pageMap.RenderMap[renderCount].Count == 2;
                    
                    if (currentJob != null && currentJob.GroupItemsBySeat)
                    {
                        // A seat header writes entry [0] into column 0 and spans three columns, so
                        // the quantity and price cells are not filled for it.
                        if(pageMap.Item is UIOrderList.SeatEntry)
                        {
                            var seatLabel = _labelGrid.Children
                            .OfType<TextBlock>()
                            .Where(t => Grid.GetRow(t) == currentRow && Grid.GetColumn(t) == 0) // Seat labels are only on column=0
                            .FirstOrDefault();

                            // Defensive programming: the row may not be rendered while the UI is refreshing.
                            if (seatLabel == null) continue;

                            // Seat labels
                            seatLabel.Text = pageMap.RenderMap[renderCount][0];
                            seatLabel.Margin = new Thickness(4, 0, 0, 4);
                            seatLabel.Foreground = brush;
                            seatLabel.SetValue(Grid.ColumnSpanProperty, 3);                        

                            // Move to the next row
                            row++;
                            // The seat entry is counted as consumed before the border lookup, so a
                            // missing border still moves on to the next entry.
                            renderCount++;

                            // Add a bottom border to the seat label cell in the panel's background color.
                            var labelBorder = _labelGrid.Children
                                .OfType<Border>()
                                .Where(t => Grid.GetRow(t) == currentRow)
                                .FirstOrDefault();

                            // Defensive programming: the row may not be rendered while the UI is refreshing.
                            if (labelBorder == null) continue;

                            // `FromRgb` keeps only red, green and blue and sets full alpha, so the
                            // separator line is opaque in the panel or training colour.
                            var color = IsTrainingMode ? SourceControl.TrainingColor.ToColor() : SourceControl.BackgroundColor.ToColor();
                            var bottomBorderColorBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(color.R, color.G, color.B));
                            bottomBorderColorBrush.Freeze();
                            
                            labelBorder.BorderThickness = new Thickness(0, 0, 0, 1);
                            labelBorder.BorderBrush = bottomBorderColorBrush;
                            
                            // Seat rows skip the label, quantity and price filling below.
                            continue;
                        }

                        var cell = _labelGrid.Children
                                .OfType<Border>()
                                .Where(t => Grid.GetRow(t) == currentRow)
                                .FirstOrDefault();
                        if (cell is not null)
                        {
                            // Other rows in seat-grouped mode get zero border thickness, which
                            // clears any bottom border the row's cell may carry from a seat label.
                            cell.BorderThickness = new Thickness(0, 0, 0, 0);

                        } 
                    }

                    var voided = false;
                    // `pageMap.Item` is the entry shared by all of its rows, so the modifier rows
                    // of a voided item are also shown in italics with a zero price.
                    var orderItem = pageMap.Item as OrderItem;
                    if (orderItem != null)
                    {
                        voided = orderItem.Voided;
                    }

                    var label = _labelGrid.Children
                        .OfType<TextBlock>()
                        .Where(t => Grid.GetRow(t) == currentRow && Grid.GetColumn(t) == 1)
                        .FirstOrDefault();

                    //Label Block
                    if (label != null)
                    {
                        label.Foreground = brush;
                        // The label always goes in column 1 and comes from entry [0].
                        label.Text = pageMap.RenderMap[renderCount][0];
                        label.FontStyle = voided ? FontStyles.Italic : FontStyles.Normal;

                        if (discountWithinPair)
                        {
                            // With no quantity, the label stretches across columns 1 and 2.
                            label.SetValue(Grid.ColumnSpanProperty, 2);
                        }
                        else
                        {
                            // The quantity in column 2 is filled only for three-part entries and
                            // comes from entry [1].
                            var quantity = _labelGrid.Children
                                .OfType<TextBlock>()
                                .Where(t => Grid.GetRow(t) == currentRow && Grid.GetColumn(t) == 2)
                                .FirstOrDefault();

                            if (quantity is not null)
                            {
                                quantity.Foreground = brush;
                                quantity.Text = pageMap.RenderMap[renderCount][1];
                                quantity.FontStyle = voided ? FontStyles.Italic : FontStyles.Normal;

                                // Right-align the quantity of seat subtotals when grouping by seat
                                if (currentJob != null && currentJob.GroupItemsBySeat && pageMap.Item is UIOrderList.SeatSubtotalEntry)
                                {
                                    // Other rows set Left explicitly so that an alignment from an
                                    // earlier render does not carry over.
                                    quantity.TextAlignment = TextAlignment.Right;
                                }
                                else
                                {
                                    quantity.TextAlignment = TextAlignment.Left;
                                }
                            }
                        }

                        var price = _labelGrid.Children
                            .OfType<TextBlock>()
                            .Where(t => Grid.GetRow(t) == currentRow && Grid.GetColumn(t) == 3)
                            .FirstOrDefault();

                        if (price is not null)
                        {
                            price.Foreground = brush;
                            // Example: the two-part entry {"Discount", "-$1.00"} puts "-$1.00" in
                            // the price cell, while a three-part entry uses its [2] value.
                            price.Text = discountWithinPair
                            ? pageMap.RenderMap[renderCount][1]
                            : pageMap.RenderMap[renderCount][2];
                            if (voided)
                            {
                                price.FontStyle = FontStyles.Italic;
                                // A voided item shows zero formatted as currency in the current
                                // culture, in place of its rendered price.
                                price.Text = 0.ToString("C");
                            }
                            else
                            {
                                price.FontStyle = FontStyles.Normal;
                            }
                        }

                        // The refund sign is added after the voided handling, so a voided refunded
                        // item shows a minus before the zero amount.
                        if (price is not null && !string.IsNullOrEmpty(price.Text) && pageMap.Item is OrderItem && ((OrderItem)pageMap.Item).Refunded)
                        {
                            price.Text = "-" + price.Text;
                        }

                        // Move to the next row
                        row++;
                        // `row` and `renderCount` advance only when a label cell was found, which
                        // keeps the two in step.
                        renderCount++;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the panel to its empty state: back to page 0, customer and order visuals hidden,
        /// and all selection and paging collections cleared.
        /// </summary>
        private void ResetOrderPanel()
        {
            // Reset to the first page
            _currentPage = 0;

            // The page is redrawn before the paging collections below are cleared.
            ShowCurrentPage(false, true, null);

            // Hide customer details and order visuals
            _loyaltyCustomer.Visibility = Visibility.Collapsed;
            _loyaltyImage.Visibility = Visibility.Collapsed;
            _customerPagerNumber.Visibility = Visibility.Collapsed;
            _customerPhoneNumber.Visibility = Visibility.Collapsed;
            _orderPickupTime.Visibility = Visibility.Collapsed;
            _deliveryAddress.Visibility = Visibility.Collapsed;
            // Hidden, unlike Collapsed, keeps the layout space of the refund and training visuals.
            _refundVisual.Visibility = Visibility.Hidden;
            _trainingVisual.Visibility = Visibility.Hidden;

            // Clear selection state
            _selections.ClearAll();
            // Both the selection store and the selected-items state are cleared, so neither one
            // keeps stale rows.
            ClearAllSelectedItems();

            // Clear paging information
            _pages.Clear();
            // The panel's buttons and columns are removed here; `ShowCurrentOrderPanelPage` builds
            // both again.
            _orderPanelGrid.Children.Clear();
            _orderPanelGrid.ColumnDefinitions.Clear();
            _orderPanelPages.Clear();
            _itemRowMappings.Clear();

            // Scroll buttons should always be disabled when rendering an empty order.
            _scrollDown.IsEnabled = _scrollUp.IsEnabled = false;

            //Fire Property Changes
            OnPropertyChanged(nameof(CurrentOrder));
            OnPropertyChanged(nameof(OrderLabel));
            OnPropertyChanged(nameof(OrderBalance));
            OnPropertyChanged(nameof(LoyaltyCustomerName));
            OnPropertyChanged(nameof(CustomerPagerNumber));
            OnPropertyChanged(nameof(CustomerPhoneNumber));
            OnPropertyChanged(nameof(OrderPickupTime));
            // The two delivery address lines are raised by string name, so a property rename will
            // not be checked here.
            OnPropertyChanged("DeliveryAddress1");
            OnPropertyChanged("DeliveryAddress2");
        }

        /// <summary>
        /// Picks the lowest or highest `CompositeComponentId` among the active items of one
        /// composite. Example: components 3, 5 and 7 give 3 for First and 7 otherwise.
        /// </summary>
        public void SelectComboComponentItem(long orderId, int compositeOrderItemId, AutoSelectComboItemIndexChoiceType autoSelectComboItemIndexChoiceType)
        {
            var order = this.CurrentOrder;

            // With no current order, `order?.Id` is null and never equals `orderId`, so the method
            // returns.
            if (orderId != order?.Id)
                return;

            var activeItems = order.GetActiveItems().Where(i => i.CompositeOrderItemId == compositeOrderItemId);

            OrderItem orderItem = (autoSelectComboItemIndexChoiceType == AutoSelectComboItemIndexChoiceType.First)
                ? activeItems.OrderBy(i => i.CompositeComponentId).FirstOrDefault()
                : activeItems.OrderByDescending(i => i.CompositeComponentId).FirstOrDefault();

            if (orderItem != null)
            {
                // Any earlier selection is cleared so that only the chosen component ends up
                // selected.
                DeselectAll();
                SelectOrderItem(orderItem, true);
            }
        }

        public void SelectOrderItem(OrderItem orderItem, bool notifyOrderController = true)
        {
            // A null or already-selected item returns early, so the order controller is not
            // notified in that case.
            if (orderItem is null || this.IsItemSelected(orderItem))
                return;

            var options = SelectOrderItemOptions.Default;

            if (notifyOrderController is false)
            {
                // Turning the flag off in the default options stops the overload from calling
                // `OrderController.SelectionChanged`.
                options &= ~SelectOrderItemOptions.NotifyOrderController;
            }

            SelectOrderItem(orderItem, options);
        }

        /// <summary>
        /// A null item still passes through and can notify the controller, but it changes neither
        /// page nor selection. An item from another order is ignored.
        /// </summary>
        public void SelectOrderItem(OrderItem orderItem, SelectOrderItemOptions options)
        {
            if (orderItem is not null && _order?.Id != orderItem.OrderId)
                return;

            var page = _currentPage;

            if (orderItem != null)
            {
                // Such items are found by searching `_pages` for a mapping with the composite
                // parent's id, or with their own id when they are not part of a composite; if no
                // page matches, page 0 is used.
                if ((orderItem.Deleted == true || orderItem.Cleared == true || orderItem.Refunded == true) || orderItem.DeferredModifiers.Count == 0)
                {
                    var itemId = (orderItem.CompositeOrderItemId > 0 ? orderItem.CompositeOrderItemId : orderItem.Id);

                    page = _pages.Where(i => i.Value.Select(o => o.Item.Id).Contains(itemId)).Select(k => k.Key).FirstOrDefault();
                }
                else
                {
                    // Items that still have deferred modifiers are shown on the page of their
                    // first deferred modifier.
                    page = CalculateFirstDeferredModifierPage(orderItem);
                }
            }

            if (_currentPage != page)
            {
                _currentPage = page;
                // The page is re-rendered before the row lookup below, because that lookup reads
                // `_pages` for `_currentPage`.
                ShowCurrentPage();
            }

            bool notifyOrderController = options.HasFlag(SelectOrderItemOptions.NotifyOrderController);

            if (orderItem != null && _pages.TryGetValue(_currentPage, out var pages))
            {
                // Mappings are matched by the item's own id, so a combo component may have no rows
                // or no mapping, and both cases fall back to the combo lookup.
                var mapping = pages.FirstOrDefault(i => i.Item.Id == orderItem.Id);

                if (mapping != null && _itemRowMappings.TryGetValue(mapping, out var rows))
                {
                    if (rows.Count == 0)
                    {
                        var selectedMappings = GetComboComponentPageMappedRows(orderItem, pages);

                        if (!selectedMappings.IsNullOrEmpty())
                        {
                            UpdateSelectionState(selectedMappings, orderItem, true, false, notify: notifyOrderController);
                        }
                    }
                    else
                    {
                        // The mapping's rows are converted into rows mapped to the current page
                        // before selection.
                        var mappedRows = ConvertRelativeRowsToPageMappedRows(mapping);

                        // If multi-selection mode and modifier selection is not enabled, make all sub-items as selected
                        if (MultiSelectionMode)
                        {
                            // When modifiers can be selected on their own, only the item's first
                            // row is selected, leaving its modifier rows free; otherwise every row
                            // of the item is selected.
                            if (SourceControl.AllowModifierSelection)
                            {
                                // Make the first row selected
                                var selectedMappings = new List<PageMapRow>() { mappedRows.FirstOrDefault() };
                                UpdateSelectionState(selectedMappings, orderItem, true, false, notify: notifyOrderController);
                            }
                            else
                            {
                                UpdateSelectionState(mappedRows, orderItem, true, false, notify: notifyOrderController);
                            }
                        }
                        else // Single-selection mode
                        {
                            if (SourceControl.AllowModifierSelection)
                            {
                                UpdateSelectionState(mappedRows.GetRange(0, 1), orderItem, true, false, notify: notifyOrderController);
                            }
                            else
                            {
                                UpdateSelectionState(mappedRows, orderItem, true, false, notify: notifyOrderController);
                            }
                        }

                        // The mapping now holds the passed instance, so later renders and lookups
                        // see that object.
                        mapping.Item = orderItem;
                    }
                }
                else
                {
                    var selectedMappings = GetComboComponentPageMappedRows(orderItem, pages);

                    if (!selectedMappings.IsNullOrEmpty())
                    {
                        UpdateSelectionState(selectedMappings, orderItem, true, false, notify: notifyOrderController);
                    }
                }
            }

            // The controller is notified even when no row was selected, for example for a null
            // item.
            if (notifyOrderController)
                OrderController.SelectionChanged();
        }

        /// <summary>
        /// Builds one equal-width star column per button on `_currentOrderPage` and places each
        /// button in its column. Example: three buttons go into columns 0, 1 and 2.
        /// </summary>
        private void ShowCurrentOrderPanelPage()
        {
            _orderPanelGrid.Children.Clear();
            _orderPanelGrid.ColumnDefinitions.Clear();

            // A missing `_currentOrderPage` key raises `KeyNotFoundException`, which is logged
            // with the paging state and then thrown again.
            try
            {
                for (var columnIndex = 0; columnIndex < _orderPanelPages[_currentOrderPage].Count(); columnIndex++)
                {
                    _orderPanelGrid.ColumnDefinitions.Add(new ColumnDefinition());
                }

                for (var columnIndex = 0; columnIndex < _orderPanelPages[_currentOrderPage].Count(); columnIndex++)
                {
                    var button = _orderPanelPages[_currentOrderPage][columnIndex];
                    button.SetValue(Grid.ColumnProperty, columnIndex);
                    _orderPanelGrid.Children.Add(button);
                }
            }
            catch (KeyNotFoundException ex)
            {
                // Log the paging state before rethrowing.
                var msg = "Unexpected\u00A0error\u00A0running\u00A0UIOrderList.ShowCurrentOrderPanelPage.";
                var strPages = "";
                if (_orderPanelPages.Count > 0)
                {
                    foreach (var kvp in _orderPanelPages)
                    {
                        // The keys are joined as "0, 1, " with a trailing separator.
                        strPages = strPages + kvp.Key.ToString() + ", ";
                    }
                }
                List<NameValuePair> nvps = new List<NameValuePair>
                {
                    new NameValuePair("locationId", ClientInterface.LocationId.ToString()),
                    new NameValuePair("orderId", _order.Id.ToString()),
                    new NameValuePair("orderPanelPages", strPages),
                    new NameValuePair("currentOrderPage", _currentOrderPage.ToString())
                };
                // The scope attaches the pairs to the critical log entry, and the bare `throw`
                // keeps the original stack trace.
                using (_logger.BeginScope(nvps))
                    _logger.LogCritical(ex, msg);
                throw;
            }
        }

        /// <summary>
        /// Redraws the current page with both flags false and no third argument.
        /// </summary>
        private void ShowCurrentPage()
        {
            ShowCurrentPage(false, false, null);
        }
    }
}
