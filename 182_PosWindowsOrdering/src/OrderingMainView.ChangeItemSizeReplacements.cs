/*
 * Applies the planned size changes to the selected order items and then restores the selection in
 * the order list. Replacements run in a fixed order: plain items first, then each combo with its
 * components re-linked to the newly added combo entry, then combo components whose parent stays in
 * place. Every replacement goes through the client interface and increments a shared counter;
 * until it reaches the precomputed total, matching order events are ignored, and the last one
 * triggers a single order list refresh. Entries without a target size are reported in a message,
 * unless a sibling component or the parent combo was resized.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Syrator.Hardware.BarCodeReader;
using Pos.Historical;
using Pos.Loyalty.Core;
using Pos.PrepaidItems;
using Pos.Register.Data;
using Pos.Settings;
using Pos.Settings.Layout;
using Pos.Settings.Layout.Buttons;
using Pos.Settings.Layout.Buttons.Parameters;
using Pos.State;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Ordering;
using Pos.State.Processing;
using Pos.Windows.Controls;
using Pos.Windows.Controls.OrderList;
using Pos.Windows.CustomControls;
using Pos.Windows.Interfaces;
using Pos.Windows.Interfaces.ViewModels;
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Ordering.Scripting;
using Pos.Windows.Ordering.Tasks;

namespace Pos.Windows.Ordering
{
	public partial class OrderingMainView : PosMainWindow, IControlClickHandler, IOrderingMainView, Scripting.IFunctionProvider, Scripting.IFunctionProvider2
	{
        protected partial class ChangeItemSizeTask : OrderingMainViewTask
		{
			/// <summary>
			/// Decides which pass of ProcessReplacements applies an entry and how its price is
			/// looked up.
			/// </summary>
			private enum OrderItemType
			{
				Normal,
				Combo,
				ComboComponent
			}

			/// <summary>
			/// A null ItemId means no target size was found; such entries count as failures in
			/// ShowFailedResizeMessage.
			/// </summary>
			private class OrderItemReplacement
			{
				public int? ItemId { get; }
				public OrderItem OrderItem { get; }
				public OrderItemType OrderItemType { get; }

				public OrderItemReplacement(OrderItem orderItem, OrderItemType orderItemType, int? itemId = null)
				{
					OrderItem = orderItem;
					OrderItemType = orderItemType;
					ItemId = itemId;
				}
			}

			/// <summary>
			/// Components listed here are replaced only after the combo itself, so they can be
			/// attached to the new combo entry.
			/// </summary>
			private class ComboOrderItemReplacement : OrderItemReplacement
			{
				public PotentialCombo PotentialCombo { get; }
				public OrderItemReplacementCollection ComponentReplacements { get; } = new OrderItemReplacementCollection();

				public ComboOrderItemReplacement(OrderItem orderItem, int itemId, PotentialCombo potentialCombo)
					: base(orderItem, OrderItemType.Combo, itemId)
				{
					PotentialCombo = potentialCombo;
				}
			}


			/// <summary>
			/// Keyed by the original order item id, so adding the same order item twice throws
			/// ArgumentException.
			/// </summary>
			private class OrderItemReplacementCollection : KeyedCollection<int, OrderItemReplacement>
			{
				protected override int GetKeyForItem(OrderItemReplacement item)
				{
					return item.OrderItem.Id;
				}
			}

			private void ProcessReplacements()
			{
				// Only entries with a target item are applied; entries without one are reported at
				// the end.
				var replacements = _orderItemReplacements.Where(i => i.ItemId.HasValue).ToArray();
				if (replacements.Length == 0 && _comboOrderItemReplacements.Count == 0)
				{
				    ShowFailedResizeMessage();
					return;
				}
				// This total must match the number of ReplaceItem calls so that the last call
				// schedules the list update; for example, 2 plain items plus one combo with 3
				// components gives 2 + (3 + 1) = 6.
				this._totalReplacementCount = replacements.Length + _comboOrderItemReplacements.Cast<ComboOrderItemReplacement>().Sum(i => i.ComponentReplacements.Count + 1);
				foreach (OrderItemReplacement replacement in replacements.Where(i => i.OrderItemType == OrderItemType.Normal))
				{
					ReplaceItem(replacement);
				}
				var idsThatHaveBeenReplaced = new List<int>();
				foreach (ComboOrderItemReplacement combo in _comboOrderItemReplacements.Cast<ComboOrderItemReplacement>())
				{
					idsThatHaveBeenReplaced.Add(combo.OrderItem.Id);
					ReplaceItem(combo);
					// The combo's replacement is taken to be the last entry of the order, and its
					// id becomes the parent of the replaced components.
					OrderItem compOrderItem = (OrderItem)CurrentOrder.Entries.Last();
					Item comboItem = combo.PotentialCombo.ComboItem;
					foreach (OrderItemReplacement replacement in combo.ComponentReplacements)
					{
						// Single throws unless the component matches exactly one of the combo's
						// components.
						PotentialCombo.OrderItemComponent component = combo.PotentialCombo.OrderItemComponents.Single(i => i.OrderItem.Id == replacement.OrderItem.Id);
						idsThatHaveBeenReplaced.Add(replacement.OrderItem.Id);
						decimal defaultItemPriceOverride = 50.0160m;
                        decimal? componentComboPrice = ItemComboHelper.GetComponentItemPriceOverride(defaultItemPriceOverride, Settings, comboItem, component.ComponentId, replacement.ItemId.Value, compOrderItem.DestinationId, DateTime.Now);
                        ReplaceItem(replacement, compOrderItem.Id, component.ComponentId, componentComboPrice);
					}
				}
				// The list is refreshed here only if an original item that was replaced is still
				// active.
				if (CurrentOrder.GetActiveItems().Any(oi => idsThatHaveBeenReplaced.Contains(oi.Id)))
				{
					UpdateOrderList(Window.OrderList);
					Window.OrderList.Update();
				}
				// These components keep their existing parent; the price override is looked up
				// against the parent's item and slot, and the component is skipped if the parent
				// is gone.
				foreach (OrderItemReplacement replacement in replacements.Where(i => i.OrderItemType == OrderItemType.ComboComponent))
				{
					OrderItem parentItem = CurrentOrder.GetOrderItemById(replacement.OrderItem.CompositeOrderItemId);
					if (parentItem != null)
					{
						Item parentItemItem = Settings.Items[parentItem.ItemId];
						decimal? price = ItemComboHelper.GetComponentItemPriceOverride(50.0160m, Settings, parentItemItem, replacement.OrderItem.CompositeComponentId, replacement.ItemId.Value, parentItem.DestinationId, DateTime.Now);
                        ReplaceItem(replacement, null, null, price);
					}
				}
				if (_orderItemReplacements.Any(i => !i.ItemId.HasValue))
				{
                    ShowFailedResizeMessage();
				}
			}

			/// <summary>
			/// Gets the new item's default price for quantity 1, then replaces the item while
			/// keeping modifiers, person, quantity, note, units and deferred modifiers. Composite
			/// ids and price fall back to the original's values and the default price when not
			/// given.
			/// </summary>
			private void ReplaceItem(OrderItemReplacement replacement, int? compositeOrderItemId = null, int? compositeComponentId = null, decimal? price = null)
			{
				string tmpDisplayName;
				decimal itemPrice;
				string tmpReceiptName = "";
				OrderItem orderItem = replacement.OrderItem;
				Item newItem = Settings.Items[replacement.ItemId.Value];
				OrderingFunctionHelper.GetItemProperties(CurrentOrder, newItem, null, 1,out tmpDisplayName, out itemPrice,out _,out _, ref tmpReceiptName);

				// Finally lets replace the item with the new size with all of the properties we want to set
				ClientInterface.ReplaceItem(CurrentOrder.Id, orderItem.Id, null, newItem.Name, replacement.ItemId.Value, compositeOrderItemId ?? orderItem.CompositeOrderItemId, compositeComponentId ?? orderItem.CompositeComponentId, orderItem.Modifiers, orderItem.Person, price??itemPrice, (short)orderItem.Quantity, orderItem.Note, orderItem.Units, orderItem.DeferredModifiers);
				_replacementCount++;
				UpdateInvokeEventExtender(replacement.OrderItem.Id);
			}

			/// <summary>
			/// With a total of 3, calls 1 and 2 suppress their events so the list isn't redrawn
			/// mid-batch, and call 3 registers UpdateOrderList for its event.
			/// </summary>
			private void UpdateInvokeEventExtender(int originalOrderItemId)
			{
				Predicate<EventBase> eventMatch = (EventBase i) => IsEventMatch(i, originalOrderItemId);
				if (_replacementCount != _totalReplacementCount)
				{
					Window.InvokeEventExtender.IgnoreEvent(eventMatch);
					return;
				}
				Window.InvokeEventExtender.AddCustomOrderListUpdate(eventMatch, UpdateOrderList);
			}

			private void ShowFailedResizeMessage()
			{
				List<OrderItemReplacement> failedItems = new List<OrderItemReplacement>();
				List<OrderItemReplacement> resizedItems = new List<OrderItemReplacement>();
				// Sorting by id keeps the reported lines in a stable order.
				foreach (OrderItemReplacement orderItemReplacement in _orderItemReplacements.OrderBy(i => i.OrderItem.Id))
				{
					if (!orderItemReplacement.ItemId.HasValue)
					{
						failedItems.Add(orderItemReplacement);
					}
					else
					{
						resizedItems.Add(orderItemReplacement);
					}
				}

				List<OrderItemReplacement> reportedItems = new List<OrderItemReplacement>();
				foreach (OrderItemReplacement failedItem in failedItems)
				{
					// Failures without a parent (CompositeOrderItemId 0) are always reported.
					if (failedItem.OrderItem.CompositeOrderItemId == 0)
					{
						reportedItems.Add(failedItem);
						continue;
					}
				    // A failed component is hidden when any item sharing its parent was resized or
				    // its parent combo is being replaced.
				    bool parentResized = resizedItems.Any(i => i.OrderItem.CompositeOrderItemId == failedItem.OrderItem.CompositeOrderItemId);
				    if (!parentResized)
					{
					    parentResized = _comboOrderItemReplacements.Cast<ComboOrderItemReplacement>().Any(i => i.OrderItem.Id == failedItem.OrderItem.CompositeOrderItemId);
					}
					if (!parentResized)
					{
						reportedItems.Add(failedItem);
					}
				}
				if (reportedItems.Count == 0)
				{
					return;
				}
				// Distinct merges identical descriptions, so two failed items with the same name
				// appear once.
				string[] descriptions = reportedItems.Select(i => "  • " + i.OrderItem.Description).Distinct().ToArray();
				string message = null;
				// Max reuses the increase message; any other direction throws
				// NotSupportedException.
				switch (_direction)
				{
					case ChangeItemSizeDirection.Down:
						message = UserMessages.UnableToDecreaseItemSize;
						break;
					case ChangeItemSizeDirection.Up:
						message = UserMessages.UnableToIncreaseItemSize;
						break;
					case ChangeItemSizeDirection.Max:
						message = UserMessages.UnableToIncreaseItemSize;
						break;
					default:
						throw new NotSupportedException();
				}
				message = message + Environment.NewLine + string.Join(Environment.NewLine, descriptions);
				PosClientMessageBox.Show(message);
			}

			/// <summary>
			/// Rebuilds the pre-resize selection, following _oldIdToNewIdMapping for items that
			/// were deleted or replaced; if none can be found, the selection is left unchanged.
			/// </summary>
			private void UpdateOrderList(UIOrderList orderList)
			{
				List<OrderItem> orderItems = new List<OrderItem>();
				foreach (OrderItem orderItem in _selectedOrderItems.Values)
				{
				    OrderItem currentOrderItem = CurrentOrder.GetOrderItemById(orderItem.Id);
					if (currentOrderItem == null || currentOrderItem.Deleted)
					{
						int key = ((currentOrderItem != null) ? currentOrderItem.Id : orderItem.Id);
						int value;
						if (_oldIdToNewIdMapping.TryGetValue(key, out value))
						{
						    currentOrderItem = CurrentOrder.GetOrderItemById(value);
						}
					}
					if (currentOrderItem != null)
					{
						orderItems.Add(currentOrderItem);
					}
				}
				if (orderItems.Count == 0)
				{
					return;
				}
				orderList.DeselectAll();
				for (int index = 0; index < orderItems.Count; index++)
				{
                    SelectOrderItemOptions option = SelectOrderItemOptions.None;
					// Only the last selection requests an order list update, so selecting several
					// items causes one refresh.
					if (index == orderItems.Count - 1)
					{
				        option = SelectOrderItemOptions.GenerateOrderListUpdate;
					}
					orderList.SelectOrderItem(orderItems[index],option);
				}
			}
		}
    }
}
