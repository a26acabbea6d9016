/*
 * Drives an order list control that lays order entries onto fixed-height pages of a label grid and
 * renders one page at a time. Update refreshes the header, status, footer and party order panel
 * from the current order, then calls ShowCurrentPage. ShowCurrentPage first builds _pages, which
 * maps each page number to the entries on it and the grid rows each entry uses. It then picks the
 * page to show, renders it and records the rendered rows in _itemRowMappings. _currentPage,
 * _previousOrderId and _previousPartyId carry state between calls. With calculatePages false,
 * ShowCurrentPage reuses the _pages built by an earlier call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Syrator.Core;
using Pos.Common.Mvvm;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.State.Processing;
using Pos.Windows.Controls.OrderList;
using Pos.Windows.Service;
using Pos.Windows.ViewModels;

namespace Pos.Windows
{
	public partial class UIOrderList : IUIControl
	{
		/// <summary>
		/// Works in two phases. When calculatePages is set, a layout pass moves the cursors page
		/// and topRow over every visible entry to rebuild _pages. A render pass then clears every
		/// grid row, chooses one page and renders only that page's mappings through RenderRow.
		/// </summary>
		private void ShowCurrentPage(bool scrollToEnd, bool calculatePages, OrderItem orderItem = null)
		{
			// Returns without touching the list when IsRecallPreviewActive is set and
			// IsRecallPreview is not.
			if ((IsRecallPreviewActive) && !IsRecallPreview)
			{
				return;
			}

			var clientInterface = PosWindowsClient.ClientInterface;

			ClearAllSelectedItems();

			if (_instoreFeatureFlagService.GetValue("Register.HighlightUnfulfilledDeferredModifiers"))
			{
				ClearDeferredModifierHighlightings();
			}

			// row is the render cursor and is used only in the second phase. page and topRow are
			// the layout cursors. Each has* flag marks the first entry of its kind, so that a
			// separator row is inserted only once per group.
			int row = 0;
			int page = 0;
			int topRow = 0;
			bool hasDiscounts = false;
			bool hasItems = false;
			bool hasPromotions = false;
			bool hasPayments = false;
			bool hasDonations = false;
			bool hasSurcharges = false;
			bool hasDeposits = false;

			if (calculatePages)
			{
				_pages.Clear();
				_selectedRows.Clear();
				if(_secondary != null)
				{
					_secondary.Clear();
				}

				DeselectAll();
				List<ObjectBaseInt32> list = CreateOrderListEntryCollection();
				// Holds the OrderPromotionIds of item-based offers already placed under an order
				// item. Later items and standalone OrderPromotion entries with the same id are
				// skipped.
				List<int> consolidatedPromotions = new List<int>();

				DetermineCompositeAndPromotionItemMappings(list, out Dictionary<int, List<OrderItem>> compositeItemMappings, out Dictionary<int, List<OrderItem>> promotionItemMappings);

				foreach (ObjectBaseInt32 orderListItem in list)
				{
					if (!orderListItem.Deleted)
					{
						// Seat and seat subtotal entries always take exactly one row at topRow, so
						// the loop runs once. They also do not set hasItems.
						if (orderListItem is SeatSubtotalEntry || orderListItem is SeatEntry)
						{
							PageMapping mapping = new PageMapping
							{
								Item = orderListItem
							};
							for (int seatRow = topRow; seatRow < (topRow + 1); seatRow++)
							{
								if (!mapping.PageMap.ContainsKey(page))
								{
									mapping.PageMap[page] = new List<int>();
								}
								mapping.PageMap[page].Add(seatRow);
							}
							if (!_pages.ContainsKey(page))
							{
								_pages[page] = new List<PageMapping>();
							}
							_pages[page].Add(mapping);
							topRow++;
							continue;
						}

						if (orderListItem is OrderItem)
						{
							OrderItem orderItem2 = (OrderItem)orderListItem;
							// A composite child is skipped while its parent is still in the order.
							// compositeItemMappings links such children to the parent and is
							// passed to CalculateItemHeight.
							if (orderItem2.Cleared || orderItem2.Deleted || (orderItem2.CompositeOrderItemId > 0 && _order.GetOrderItemById(orderItem2.CompositeOrderItemId) != null))
							{
								continue;
							}
							if (orderItem2.Promotions != null && orderItem2.Promotions.Count > 0)
							{
								bool skipPromotion = false;
								// Only the first item-based offer on an item is checked, because
								// both branches break. Example: two items carry OrderPromotionId
								// 7. The first is laid out and records 7, the second is skipped,
								// and the OrderPromotion entry with Id 7 is dropped below.
								foreach (OrderItemPromotion promotion in orderItem2.Promotions)
								{
									Pos.Promotion model = ((LocationSettings)PosWindowsClient.ClientInterface).Promotions.GetById(promotion.PromotionId);
									if ((model != null) && (model.Type == Pos.PromotionType.ItemBasedOffers))
									{
										if (consolidatedPromotions.Contains(promotion.OrderPromotionId))
										{
											skipPromotion = true;
											break;
										}
										else
										{
											consolidatedPromotions.Add(promotion.OrderPromotionId);
											break;
										}
									}
								}
								if (skipPromotion)
								{
									continue;
								}
							}

						}
						if (orderListItem is IPayment)
						{
							IPayment orderPayment = (IPayment)orderListItem;
							// Zero-amount payments are hidden unless they are prepaid or gift card
							// payments.
							if (orderPayment.Deleted || ((orderPayment.Amount == 0 && orderPayment.Type != PaymentType.Prepaid && orderPayment.Type != PaymentType.GiftCard)))
							{
								continue;
							}

						}
						if (orderListItem is OrderDeposit)
						{
							OrderDeposit orderDeposit = (OrderDeposit)orderListItem;
							// Deposits that are already applied, or that have a zero amount, are
							// not shown.
							if (orderDeposit.Applied || orderDeposit.Amount == 0.0m)
							{
								continue;
							}
						}

						if (orderListItem is OrderPromotion && consolidatedPromotions.Contains((orderListItem as OrderPromotion).Id))
						{
							// Skip this promotion since we already consolidated it above under an order item
							continue;
						}

						// Calculate the item height
						int itemHeight = CalculateItemHeight(orderListItem, compositeItemMappings, promotionItemMappings);
						// The first entry of each group calls UpdatePageAndLines. That adds a
						// blank separator row when something is already on the page, and it may
						// start a new page if that row fills the grid.
						if ((orderListItem is OrderDiscount) && !hasDiscounts)
						{
							UpdatePageAndLines(hasItems, ref topRow, ref page);
							hasDiscounts = true;
						}
						if ((orderListItem is OrderDonation) && !hasDonations)
						{
							UpdatePageAndLines(hasItems, ref topRow, ref page);
							hasDonations = true;
						}
						if ((orderListItem is OrderPromotion) && !hasPromotions)
						{
							UpdatePageAndLines(hasItems, ref topRow, ref page);
							hasPromotions = true;
						}
						if ((orderListItem is OrderSurcharge) && !hasSurcharges)
						{
							UpdatePageAndLines(hasItems, ref topRow, ref page);
							hasSurcharges = true;
						}
						if ((orderListItem is IPayment) && !hasPayments)
						{
							UpdatePageAndLines(hasItems, ref topRow, ref page);
							hasPayments = true;
						}
						if ((orderListItem is OrderDeposit) && !hasDeposits)
						{
							UpdatePageAndLines(hasItems, ref topRow, ref page);
							hasDeposits = true;
						}
						hasItems = true;
						PageMapping mapping2 = new PageMapping
						{
							Item = orderListItem
						};
						// Rows are assigned from topRow onward and stop at the last grid row. Any
						// remainder is handled by the overflow block below.
						for (int row2 = topRow; row2 < (topRow + itemHeight); row2++)
						{
							if (row2 >= _labelGrid.RowDefinitions.Count)
							{
								break;
							}
							if (!mapping2.PageMap.ContainsKey(page))
							{
								mapping2.PageMap[page] = new List<int>();
							}
							mapping2.PageMap[page].Add(row2);
						}
						if (!_pages.ContainsKey(page))
						{
							_pages[page] = new List<PageMapping>();
						}
						_pages[page].Add(mapping2);
						// Example with a grid of 10 rows: topRow 7 and height 5 give rows 7–9 on
						// page p, overflow 2, rows 0–1 on page p+1 and topRow 2. With height 3 the
						// overflow is 0, so the page advances and topRow becomes 0. An overflow of
						// 25 fills pages p+1 and p+2 completely and ends on p+3 with rows 0–4.
						if ((topRow + itemHeight) >= _labelGrid.RowDefinitions.Count)
						{
							// The item height doesn't fit into the remaining rows, go to a new page to render the item
							int overflow = (topRow + itemHeight) - _labelGrid.RowDefinitions.Count;
							topRow = 0;
							page++;
							if (overflow > 0)
							{
								int dupeRows = 0;
								for (int i = 0; i < overflow; i++)
								{
									// A page filled entirely by the overflow gets the same mapping
									// added, so a very tall entry appears on every page it spans.
									if (dupeRows >= _labelGrid.RowDefinitions.Count)
									{
										if (!_pages.ContainsKey(page))
										{
											_pages[page] = new List<PageMapping>();
										}
										_pages[page].Add(mapping2);
										dupeRows = 0;
										page++;
									}
									if (!mapping2.PageMap.ContainsKey(page))
									{
										mapping2.PageMap[page] = new List<int>();
									}
									mapping2.PageMap[page].Add(dupeRows);
									dupeRows++;
								}
								if (!_pages.ContainsKey(page))
								{
									_pages[page] = new List<PageMapping>();
								}
								_pages[page].Add(mapping2);
								// The overflow ended exactly on the last grid row, so the next
								// entry starts a fresh page.
								if (dupeRows >= _labelGrid.RowDefinitions.Count)
								{
									topRow = 0;
									page++;
									continue;
								}
								topRow += dupeRows;
							}
							continue;
						}
						topRow += itemHeight;
					}
				}
			}
			// Every row slot is cleared before rendering, so rows from the previously shown page
			// do not remain. _itemRowMappings is rebuilt for the page rendered below.
			for (int rowIndex = 0; rowIndex < _labelGrid.RowDefinitions.Count; rowIndex++)
			{
				ClearUnusedSlots(rowIndex);
			}
			_itemRowMappings.Clear();

			if (_pages.Count > 0)
			{
				List<PageMapping> pageMappings = null;
				// When an item is given, its page is chosen. Normally this is the first page
				// holding its Id, and FirstOrDefault yields 0 if none does. Items that are not
				// deleted, cleared or refunded and that have deferred modifiers go to
				// CalculateFirstDeferredModifierPage instead. The index is capped at the last
				// page.
				if (orderItem != null)
				{
					int pageIndex;
					if (orderItem.Deleted || orderItem.Cleared || orderItem.Refunded || orderItem.DeferredModifiers.Count == 0)
					{
						pageIndex = (from k in
										 (from i in _pages
										  where (from o in i.Value
												 select o.Item.Id).Contains(orderItem.Id)
										  select i)
									 select k.Key).FirstOrDefault();
					}
					else
					{
						pageIndex = CalculateFirstDeferredModifierPage(orderItem);
					}
					if (pageIndex >= _pages.Count)
					{
						pageIndex = (_pages.Count - 1);
					}
					pageMappings = _pages[pageIndex];
					_currentPage = pageIndex;
				}
				else if (scrollToEnd)
				{
					// page still holds the last layout page. It can be empty after a page break,
					// so the loop steps back to the nearest page that has entries.
					while (!_pages.ContainsKey(page) && (page > 0))
					{
						page--;
					}
					pageMappings = _pages[page];
					_currentPage = page;
				}
				else
				{
					if (_pages.ContainsKey(_currentPage))
					{
						pageMappings = _pages[_currentPage];
					}
					else
					{
						// Steps back from a page that no longer exists. If no page is left the
						// index ends at -1, nothing is rendered and the scroll-up button is
						// disabled.
						while (!_pages.ContainsKey(_currentPage) && (_currentPage >= 0))
						{
							_currentPage--;
						}
						if (_currentPage >= 0)
						{
							pageMappings = _pages[_currentPage];
						}
					}
				}
				if (pageMappings != null)
				{
					// The flags are reused for the render pass on this page only. A separator row
					// is added before the first discount, donation, promotion, payment or deposit
					// when it follows other rows. Surcharges need only row > 0.
					hasDiscounts = false;
					hasPromotions = false;
					hasPayments = false;
					hasItems = false;
					hasDonations = false;
					hasSurcharges = false;
					hasDeposits = false;
					foreach (PageMapping item in pageMappings)
					{
						if (((item.Item is OrderDiscount) && !hasDiscounts) && hasItems)
						{
							hasDiscounts = true;
							if (hasItems && row > 0)
							{
								row++;
							}
						}
						if (((item.Item is OrderDonation) && !hasDonations) && hasItems)
						{
							hasDonations = true;
							if (hasItems && row > 0)
							{
								row++;
							}
						}
						if (((item.Item is OrderPromotion) && !hasPromotions) && hasItems)
						{
							// With ConsolidateLikeItems, item-based offers were already shown
							// under their order item. They are skipped before RenderRow, so they
							// take no rows here.
							if (((LocationSettings)clientInterface).Promotions.GetById(
								(item.Item as OrderPromotion).PromotionId).Type == Pos.PromotionType.ItemBasedOffers && SourceControl.ConsolidateLikeItems)
							{
								// Skip this promotion since we already consolidated it above under an order item
								continue;
							}

							hasPromotions = true;
							if (hasItems && row > 0)
							{
								row++;
							}
						}
						if ((item.Item is OrderSurcharge) && !hasSurcharges)
						{
							hasSurcharges = true;
							if (row > 0)
								row++;
						}
						if ((item.Item is IPayment) && !hasPayments)
						{
							hasPayments = true;
							if (hasItems && row > 0)
							{
								row++;
							}
						}
						if ((item.Item is OrderDeposit) && !hasDeposits)
						{
							hasDeposits = true;
							if (hasItems && row > 0)
							{
								row++;
							}
						}
						if (!hasItems && (item.Item is OrderItemBase))
						{
							hasItems = true;
						}
						// The rows that RenderRow moves row across for this mapping are stored as
						// its rows on the displayed page.
						_itemRowMappings[item] = new List<int>();
						int previousRow = row;
						CreateRenderMap(item);
						RenderRow(ref row, item);
						for (int j = previousRow; j < row; j++)
						{
							_itemRowMappings[item].Add(j);
						}
					}
				}
			}

			UpdateSelectionState();
			// Scroll buttons follow the position: down is enabled only before the last page and up
			// only after page 0.
			_scrollDown.IsEnabled = ((_pages.Count > 0) && (_currentPage < (_pages.Count - 1)));
			_scrollUp.IsEnabled = (_currentPage > 0);
		}

		/// <summary>
		/// Create maps of any order entries that represent promotion line items and the composite items they belong to
		/// </summary>
		/// <param name="entries">List of all entries in the order</param>
		/// <param name="compositeItemMappings">Dictionary of Order Composite mapped to its child Order Items</param>
		/// <param name="promotionItemMappings">Dictionary of Order Promotions mapped to the Order Items which created it</param>
		private void DetermineCompositeAndPromotionItemMappings(List<ObjectBaseInt32> entries, out Dictionary<int, List<OrderItem>> compositeItemMappings, out Dictionary<int, List<OrderItem>> promotionItemMappings)
		{
			compositeItemMappings = new Dictionary<int, List<OrderItem>>();
			promotionItemMappings = new Dictionary<int, List<OrderItem>>();

			// This is a pre-optimization to make the find its easier to find indexes within this list.
			var orderItemList = entries.Where(entry => !entry.Deleted).OfType<OrderItem>().Where(orderEntry => (!orderEntry.Deleted) && (!orderEntry.Cleared)).ToList();
			// Composite children are kept apart so that each parent can collect its own children
			// by CompositeOrderItemId.
			List<OrderItem> allCompositeChildList = orderItemList.Where(i => i.CompositeOrderItemId > 0).ToList();

			// All parent (non-composite) order items
			foreach (OrderItem parentOrderItem in orderItemList.Where(oi => oi.CompositeOrderItemId == 0).ToList())
			{
				// Only key off of non-deleted parent composite order items
				var childCompositeItemList = allCompositeChildList.Where(coi => coi.CompositeOrderItemId == parentOrderItem.Id).ToList();

				// Find order entries that have the parent item declared as their composite order item ID
				if (childCompositeItemList.Count > 0)
				{
					compositeItemMappings.Add(parentOrderItem.Id, childCompositeItemList);
				}
				else
				{
					// This will only be used in the unsent order scenario where the items aren't linked in Entries.Items.CompositeOrderItem
					var unsentCompositeChildList = _order.Entries.Items.Where(e => !e.Cleared && !e.Deleted && e.CompositeOrderItemId == parentOrderItem.Id).ToList();
					if (unsentCompositeChildList.Count > 0)
					{
						compositeItemMappings.Add(parentOrderItem.Id, unsentCompositeChildList);
					}
				}

				// Find child items who are part of the promotion
				foreach (var orderItemPromotion in parentOrderItem?.Promotions ?? Enumerable.Empty<OrderItemPromotion>())
				{
					// Groups every parent item under each OrderPromotionId it carries. Composite
					// children never add to this map.
					if (promotionItemMappings.TryGetValue(orderItemPromotion.OrderPromotionId, out var intList))
					{
						intList.Add(parentOrderItem);
					}
					else
					{
						promotionItemMappings.Add(orderItemPromotion.OrderPromotionId, new List<OrderItem>() { parentOrderItem });
					}
				}
			}
		}

		/// <summary>
		/// Same as Update with no options: keeps the current page when possible and does not force
		/// the panel to rebuild.
		/// </summary>
		public void Update()
		{
			Update(UpdateOptions.None);
		}

		/// <summary>
		/// Reads the option flags first. It then refreshes header, status, footer and panel
		/// visuals, lays out and shows the page, restores the selection and finally raises property
		/// changes for bound values.
		/// </summary>
		public void Update(UpdateOptions options, OrderItem orderItem = null)
		{
			var scrollToEnd = options.HasFlag(UpdateOptions.ScrollToEnd);
			var invalidateOrders = options.HasFlag(UpdateOptions.InvalidateOrders);
			var maintainItemSelection = options.HasFlag(UpdateOptions.MaintainItemSelection);

			LogDiagnostic("Updating");

			ClientInterface clientInterface = PosWindowsClient.ClientInterface;

			// With no order the panels are reset and the method returns before any layout is done.
			if (_order == null)
			{
				_orderBalance = null;
				ResetOrderPanel();
				UpdateStatusIndicator(true, "No Current Order");
				_footerViewModel.Reset();
				return;
			}

			// The selection is captured here because _selections.ClearAll and
			// ClearAllSelectedItems empty it further down. It is needed later to restore a single
			// selected item.
			OrderItems selectedItems = GetSelectedItems();

			// When HideTotalsSection is set, the footer is hidden while the order is unsent or
			// still has unsent items.
			if (SourceControl.HideTotalsSection)
			{
				//Defect: Don’t show totals or Subtotals until we have something sent to KD on the ORS
				_footerViewModel.Visibility = (!_order.Sent || _order.HasUnsentItems()) ? Visibility.Collapsed : Visibility.Visible;
			}

			bool isJobSeat = false;

			EmployeeState employeeState = clientInterface.CurrentEmployeeState;
			if (employeeState?.CurrentJob != null)
			{
				Job job = _settings.Jobs.GetById(employeeState.CurrentJob.JobId);
				if (job != null)
				{
					isJobSeat = job.GroupItemsBySeat;
				}
			}

			// Grouping by seat gives the first label column zero width. Otherwise it is 15 units
			// wide.
			if (isJobSeat)
			{
				_labelGrid.ColumnDefinitions[0].Width = new GridLength(0);
			}
			else
			{
				_labelGrid.ColumnDefinitions[0].Width = new GridLength(15);
			}

			// Switching to a different order always starts at page 0.
			if (_order.Id != _previousOrderId)
			{
				_currentPage = 0;
				_previousOrderId = _order.Id;
			}

			// The list style is reapplied only when the training flag changes.
			if (_order.Training != IsTrainingMode)
			{
				IsTrainingMode = _order.Training;
				ApplyOrderListStyle();
			}

			if (_order.Closed)
			{
				UpdateStatusIndicator(true, "Order Closed");
				_disabledVisualList.Visibility = Visibility.Visible;
				_labelGrid.IsEnabled = false;
			}
			else
			{
				UpdateStatusIndicator();
				_disabledVisualList.Visibility = Visibility.Hidden;
				_labelGrid.IsEnabled = true;
			}
			// With FreezeBalanceDisplay the previous _orderBalance is kept, and the footer is told
			// to freeze as well.
			if (!options.HasFlag(UpdateOptions.FreezeBalanceDisplay))
			{
				_orderBalance = Math.Abs(_order.Balance);
			}
			_footerViewModel.Update(_order, options.HasFlag(UpdateOptions.FreezeBalanceDisplay));

			// The loyalty image appears only for customer-assigned delivery or future orders. The
			// customer header row and the loyalty customer grid below appear only for the other
			// customer-assigned orders, so the two never show together.
			if (_order.CustomerAssigned && (((_order.FutureOrder != null) || (_order.Delivery != null))))
			{
				_loyaltyImage.Visibility = Visibility.Visible;
			}
			else
			{
				_loyaltyImage.Visibility = Visibility.Collapsed;
			}

			// Do not show the customer details header row
			// if this is a delivery/future order
			if (_order.CustomerAssigned && _order.FutureOrder == null && _order.Delivery == null)
			{
				_headerGrid.RowDefinitions[1].Height = GridLength.Auto;
			}
			else
			{
				_headerGrid.RowDefinitions[1].Height = new GridLength(0);
			}

			// Show the customer target grid for any registered customer
			if (_order.CustomerAssigned &&
				_order.FutureOrder == null &&
				_order.Delivery == null)
			{
				_loyaltyCustomer.Visibility = Visibility.Visible;
			}
			else
			{
				_loyaltyCustomer.Visibility = Visibility.Collapsed;
			}

			_customerPagerNumber.Visibility = !string.IsNullOrEmpty(CustomerPagerNumber) ? Visibility.Visible : Visibility.Collapsed;

			if (!string.IsNullOrEmpty(CustomerPhoneNumber))
			{
				_customerPhoneNumber.Visibility = Visibility.Visible;
			}
			else
			{
				_customerPhoneNumber.Visibility = Visibility.Collapsed;
			}

			// Show future order pickup time
			if (_order.FutureOrder != null)
			{
				_orderPickupTime.Visibility = Visibility.Visible;
			}
			else
			{
				_orderPickupTime.Visibility = Visibility.Collapsed;
			}

			// If this order's destination is Delivery, show the address
			Destination orderDestination = ((LocationSettings)clientInterface).Destinations.GetById(_order.DestinationId);
			if (orderDestination != null && orderDestination.IsDelivery)
			{
				_deliveryAddress.Visibility = Visibility.Visible;
			}
			else
			{
				_deliveryAddress.Visibility = Visibility.Collapsed;
			}

			_refundVisual.Visibility = _order.Refund ? Visibility.Visible : Visibility.Hidden;
			_trainingVisual.Visibility = !_order.Refund && _order.Training ? Visibility.Visible : Visibility.Hidden;
			_selections.ClearAll();

			// Detect whether the party changed and refresh the panel if needed
			ClearAllSelectedItems();
			var currentParty = PartyController.GetCurrent();
			// Because && binds tighter than ||, the panel is rebuilt when invalidateOrders is set
			// or the party id changed. Otherwise only the existing buttons refresh their status,
			// which also covers the case of no current party.
			if (invalidateOrders || currentParty != null && currentParty.Id != _previousPartyId)
			{
				UpdateOrderPanel();
			}
			else
			{
				_orderPanelPages?.Values?.ToList().ForEach(o => o.ForEach(p => p.UpdateStatus()));
			}
			// Check customer assignments
			GetOrderCustomer();
			// Without scroll bars the list always shows the last page, whatever options were
			// passed.
			if (!SourceControl.ShowScrollBars)
			{
				_scrollDown.Visibility = System.Windows.Visibility.Collapsed;
				_scrollUp.Visibility = System.Windows.Visibility.Collapsed;
				scrollToEnd = true;
			}
			// Layout runs after the visuals are set, and before item selection, which needs the
			// freshly built pages.
			ShowCurrentPage(scrollToEnd, calculatePages: true, orderItem);

			// When no item is passed and exactly one item was selected before the update, that
			// item is selected again without expanding rows. An explicitly passed item is selected
			// with expanded rows.
			if (((LocationSettings)clientInterface).Options.Ordering.AutoSelectLastOrderedItem || maintainItemSelection)
			{
				bool expandRows = true;
				if ((orderItem == null) && (selectedItems.Count == 1))
				{
					orderItem = (OrderItem)_order.GetOrderItemById(selectedItems[0].Id);
					expandRows = false;
				}
				if (orderItem != null)
				{
					SelectOrderItem(orderItem, expandRows);
				}
			}

			// Fire property changed events for any property that could have been updated.
			OnPropertyChanged(nameof(CurrentOrder));
			OnPropertyChanged(nameof(OrderLabel));
			OnPropertyChanged(nameof(OrderBalance));
			OnPropertyChanged(nameof(LoyaltyCustomerName));
			OnPropertyChanged(nameof(CustomerPagerNumber));
			OnPropertyChanged(nameof(CustomerPhoneNumber));
			OnPropertyChanged(nameof(OrderPickupTime));
			// These two properties are raised by string name rather than nameof.
			OnPropertyChanged("DeliveryAddress1");
			OnPropertyChanged("DeliveryAddress2");
		}

		/// <summary>
		/// Rebuilds the order buttons for the current party and sets _previousPartyId, so that
		/// Update does not rebuild the panel again for the same party.
		/// </summary>
		private void UpdateOrderPanel()
		{
			_orderPanelPages.Clear();
			var party = PartyController.GetCurrent();
			if (party != null)
			{
				_previousPartyId = party.Id;
				// With one order or none, row 5 of the main grid is collapsed and the footer gets
				// a thicker bottom border. The method returns before any buttons are made.
				if (party.Orders.Count <= 1)
				{
					_mainGrid.RowDefinitions[5].Height = new GridLength(0);
					_orderPanel.Visibility = Visibility.Collapsed;
					_footer.BorderThickness = new Thickness(2, 1, 2, 2);
					return;
				}
				// Row 5 is restored even when ShowOrdersPanel is false. That flag only decides
				// whether the panel is made visible here.
				_mainGrid.RowDefinitions[5].Height = new GridLength(50);
				if (ShowOrdersPanel)
				{
					_orderPanel.Visibility = Visibility.Visible;
				}
				_footer.BorderThickness = new Thickness(2, 1, 2, 1);
				// Each panel page holds three buttons, so
				// seven orders fall on pages 0,0,0,1,1,1,2.
				int buttonCount = 0;
				int panelPage = 0;
				var orders = party.Orders.Values.ToList();

				for (var i = 0; i < orders.Count; i++)
				{
					var order = orders[i];
					var button = new UIOrderPanelButton(order)
					{
						NewOrderStateBrush = BrushHolder.OrderStateNewBrush,
						OpenOrderStateBrush = BrushHolder.OrderStateOpenBrush,
						ClosedOrderStateBrush = BrushHolder.OrderStateClosedBrush,
						FontFamily = CustomFontFamily,
						Template = Resources["SharpStyle"] as ControlTemplate,
						Content = (i + 1).ToString()
					};
					button.Click += OnOrderButtonClick;
					button.UpdateStatus();
					if (!_orderPanelPages.ContainsKey(panelPage))
					{
						_orderPanelPages[panelPage] = new List<UIOrderPanelButton>();
					}
					_orderPanelPages[panelPage].Add(button);
					// Remembers which panel page holds the order currently shown.
					if (_order.Id == order.Id)
					{
						_currentOrderPage = panelPage;
					}
					buttonCount++;
					if (buttonCount >= 3 && buttonCount % 3 == 0)
					{
						panelPage++;
					}
				}
				// Scroll arrows are hidden when every button fits on one page, for example with
				// three orders or fewer.
				if (_orderPanelPages.Keys.Count == 1)
				{
					_orderPanelScrollPrev.Visibility = Visibility.Collapsed;
					_orderPanelScrollNext.Visibility = Visibility.Collapsed;
				}
				else
				{
					_orderPanelScrollPrev.Visibility = Visibility.Visible;
					_orderPanelScrollNext.Visibility = Visibility.Visible;
				}
				ShowCurrentOrderPanelPage();
			}
		}

		private void UpdatePageAndLines(bool hasItems, ref int lines, ref int page)
		{
			if (((lines > 0) && hasItems))
			{
				lines++;
			}
			if (((lines != 0) && (lines >= _labelGrid.RowDefinitions.Count)))
			{
				lines = 0;
				page++;
			}
		}

		/// <summary>
		/// Swaps a selected item for its clone. Matching uses both Id and OrderTime ticks, and only
		/// the first match is swapped.
		/// </summary>
		private void UpdateSelectionCollection(OrderItem original, OrderItem cloned)
		{
			foreach (OrderItem item in _selections[UIOrderList.OrderListItemType.OrderItem].OfType<OrderItem>())

			{
				if ((item.OrderTime.Ticks == original.OrderTime.Ticks) && (item.Id == original.Id))
				{
					// Returning right after changing the collection ensures the enumeration is
					// never advanced over the modified collection.
					_selections[UIOrderList.OrderListItemType.OrderItem].Remove(item);
					_selections[UIOrderList.OrderListItemType.OrderItem].Add(cloned);
					return;
				}
			}
		}
	}
}
