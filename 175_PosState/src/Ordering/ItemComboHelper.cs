using System;
using System.Collections.Generic;
using System.Linq;
using Pos;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.State.Ordering.Calculation;
using Pos.Resources;
using Pos.Utilities;
using Syrator.Collections.Generic;

namespace Pos.State.Ordering
{
	/// <summary>
	/// Helper for Combos that Span ItemGroups.
	/// </summary>
	public static class ItemComboHelper
	{
		#region Windowless Cashier Version

		/// <summary>
		/// Returns true if all component items needed for each combo on the order are added to the 
		/// correct composite combo item.  This is a patch for a bug where only one of a combo's ItemGroup had items
		/// added to a composite item (such as an order created via API).
		/// </summary>
		/// <param name="order">The order to check combos for fulfillment.</param>
		/// <param name="settings">The location's settings.</param>
		/// <returns></returns>
		public static bool AllCombosAreFulfilled(Order order, ILocationSettings settings)
		{
			// A null order has no combos, so it counts as fulfilled. Missing settings cannot be
			// checked, so they count as not fulfilled.
			if (order == null)
			{
				return true;
			}

			if (settings == null)
			{
				return false;
			}

			// Settings are looked up by GetById. Item is assumed non-null below, so an active
			// order item whose ItemId is absent from settings would fail when ItemType is read.
			var orderItems =
				order.GetActiveItems().Select(i => new { OrderItem = i, Item = settings.Items.GetById(i.ItemId) }).ToList();

			// for each combo and its child order items:
			foreach (var composite in orderItems.Where(i => i.Item.ItemType == ItemType.Composite).ToList())
			{
				var parentComboItem = composite;
				// Only the Item ids of child lines are kept, so several children with the same
				// item count as one. It is enough for each component to have at least one matching
				// child.
				var childItemIds = orderItems.Where(i => i.OrderItem.CompositeOrderItemId == parentComboItem.OrderItem.Id).ToHashSet(i => i.Item.Id);

				// if all components of the combo do not have items added to it, then it's not fulfilled
				if (!parentComboItem.Item.Components.All(i => i.GetItemIds(settings, true).Intersect(childItemIds).Any()))
				{
					return false;
				}
			}

			return true;
		}
		#endregion

		#region shared methods

		/// <summary>
		/// Returns all active component OrderItems within the order that are part of the given composite OrderItem.
		/// </summary>
		/// <param name="order">The order to search for component OrderItems.</param>
		/// <param name="compositeItemId">The composite OrderItem ID to search for.</param>
		/// <returns></returns>
		public static IEnumerable<OrderItem> GetAllComponentItemsForCompositeItem(Order order, Int32 compositeItemId)
		{
			Guard.ArgumentNotNull(order, "order");
			// Only Item entries are cast, so other entry types never reach the cast. Inactive
			// component lines are left out. The query is lazy and reads order.Entries when
			// enumerated, not when this returns.
			IEnumerable<OrderItem> orderItems = order.Entries
				.Where(entry => entry.Type == OrderEntryType.Item)
				.Cast<OrderItem>().Where(i => i.IsActive() && i.CompositeOrderItemId == compositeItemId);

			return orderItems;
		}

		/// <summary>
		/// Returns the given list of <see cref="OrderItem"/>s and all related composite and/or component
		/// order items, sorted by composite order-of-entry, then component order-of-entry. For example:
		/// <para>1) Combo 1</para>
		/// <para>2) Item 2 (Combo1's 1st Item Group's 1st component item)</para>     
		/// <para>3) Item 3 (Combo1's 2nd Item Group's 1st component item)</para>     
		/// <para>4) Combo 2</para>     
		/// <para>5) Item 3 (Combo2's 2nd Item Group's 2nd component item, same as Item 3 at #3)</para> 
		/// NOTE: This should only be used when splitting orders by seat/guest, and closing order(s) via select- 
		/// ive ship/close window, or for a select few other special cases.
		/// </summary>
		/// <param name="order">The containing order.</param>
		/// <param name="orderItems">The incoming order items to include in the returned list with their
		/// related composite and component order items, if any exist.  These order items are always included in the 
		/// returned list.</param>
		/// <param name="stateVersion">The state version for which the returned order items should be valid.</param>
		/// <param name="includeOriginalItems">When <c>true</c>, the the original items passed in via the <paramref name="orderItems"/>
		/// parameter are included in the returned list.</param>
		/// <returns>An ordered list of all the given <see cref="OrderItem"/>s and sub-components.</returns>
		public static List<OrderItem> GetAllComboItemsFromOrderItems(
			Order order, IList<OrderItem> orderItems, decimal stateVersion, Boolean includeOriginalItems = false)
		{
			Guard.ArgumentNotNull(order, "order");
			Guard.ArgumentNotNull(orderItems, "orderItems");

			// An empty input returns a new empty list rather than null.
			if (orderItems.Count == 0)
			{
				return new List<OrderItem>();
			}

			List<OrderItem> allCompositeOrderItems = new List<OrderItem>();

			// all original order items with composite order item component order items (i.e. Big Mac)
			Dictionary<Int32, List<OrderItem>> activeComponentOrderItems =
				order.GetActiveItems()
					.Where(i => i.CompositeOrderItemId > 0)
					.GroupBy(i => i.CompositeOrderItemId)
					.ToDictionary(i => i.Key, i => new List<OrderItem>(i));

			// keep track of the passed in composite ids, so the component order items that are passed in, don't get added to 
			// the composite order list twice in case for some reason only a component order item got passed in that belongs to a composite item
			HashSet<Int32> passedInCompositeItemIds =
				new HashSet<int>((from i in orderItems where i.CompositeOrderItemId > 0 select i.CompositeOrderItemId));

			// add composites from passed in order items
			foreach (Int32 compositeOrderItemId in passedInCompositeItemIds)
			{
				OrderItem newOrderItem = order.GetOrderItemById(compositeOrderItemId, stateVersion);

				// A composite referenced by a passed-in component is skipped when it is missing at
				// this state version or is inactive.
				if (newOrderItem != null && newOrderItem.IsActive())
				{
					allCompositeOrderItems.Add(newOrderItem);
				}
			}

			// This adds passed-in items that are themselves composites with active components,
			// unless they were already added through a passed-in component's CompositeOrderItemId.
			allCompositeOrderItems.AddRange(
				from i in orderItems 
				where activeComponentOrderItems.ContainsKey(i.Id) && !passedInCompositeItemIds.Contains(i.Id) 
				select i);

			List<OrderItem> temporaryOrderItems = new List<OrderItem>();

			// loop through allorder items
			foreach (OrderItem orderItem in allCompositeOrderItems.OrderBy(i => i.Id))
			{
				// When includeOriginalItems is false, the passed-in items are left out and only
				// related items are returned. Contains uses the list's equality, which is
				// reference equality unless OrderItem overrides it.
				if (includeOriginalItems || !orderItems.Contains(orderItem))
				{
					temporaryOrderItems.Add(orderItem);
				}

				// foreach original composite order item, add the component items if more than one active in the
				// case that an item was changed (Example: 1 small sandwich was changed to a large one)
				foreach(OrderItem component in activeComponentOrderItems.ContainsKey(orderItem.Id) ? activeComponentOrderItems[orderItem.Id] : new List<OrderItem>())
				{
					if (includeOriginalItems || !orderItems.Contains(component))
					{
						temporaryOrderItems.Add(component);
					}
				}
			}

			return temporaryOrderItems;
		}

		/// <summary>
		/// Gets the component item price that should be applied to an orderitem.
		/// Returns <c>null</c> if no matching <see cref="CompositeComponentItem"/> was found.
		/// </summary>
		/// <param name="currentStateVersion">The current state version.</param>
		/// <param name="settings">The location settings.</param>
		/// <param name="compositeItem">The parent combo item.</param>
		/// <param name="componentId">The id of the individual component.</param>
		/// <param name="itemId">The id of the component item.</param>
		/// <param name="destinationId">The 'destination' of the component item in case of any printer override.</param>
		/// <param name="date">Gets the effective date.</param>
		/// <returns></returns>
		public static decimal? GetComponentItemPriceOverride(
			decimal currentStateVersion,
			ILocationSettings settings,
			Item compositeItem,
			int componentId,
			int itemId,
			int destinationId,
			DateTime date)
		{
			CompositeComponent componentCopy;
			return GetComponentItemPriceOverride(
				currentStateVersion, settings, compositeItem, componentId, itemId, destinationId, date, out componentCopy);
		}

		/// <summary>
		/// Gets the component item price that should be applied to an orderitem.
		/// Returns <c>null</c> if no matching <see cref="CompositeComponentItem"/> was found.
		/// </summary>
		/// <param name="items">The location's items.</param>
		/// <param name="itemGroups">The location's item groups.</param>
		/// <param name="priceChanges">The location's price changes.</param>
		/// <param name="priceLevels">The location's price levels.</param>
		/// <param name="compositeItem">The parent combo item.</param>
		/// <param name="componentId">The id of the individual component.</param>
		/// <param name="itemId">The id of the component item.</param>
		/// <param name="destinationId">The 'destination' of the component item in case of any printer override.</param>
		/// <param name="date">Gets the effective date.</param>
		public static decimal? GetComponentItemPriceOverride(
			Items items,
			ItemGroups itemGroups,
			PriceChanges priceChanges,
			PriceLevels priceLevels,
			Item compositeItem,
			int componentId,
			int itemId,
			int destinationId,
			DateTime date)
		{
			CompositeComponent componentCopy;
			return GetComponentItemPriceOverride(
				items, itemGroups, priceChanges, compositeItem, componentId, itemId, destinationId, date, out componentCopy);
		}

		private static decimal? GetComponentItemPriceOverride(
			decimal currentStateVersion,
			ILocationSettings settings,
			Item compositeItem,
			int componentId,
			int itemId,
			int destinationId,
			DateTime date,
			out CompositeComponent component)
		{
			// Single throws if the combo has no component with this id or has more than one.
			// Returning null for an item outside the component means no override, not an error.
			component = compositeItem.Components.Single(i => i.Id == componentId);
			if (!component.GetItemIds(settings, true).Contains(itemId))
			{
				return null;
			}

			var compItemCopy = component.Items.FirstOrDefault(i => i.ItemId == itemId);

			// From state version 31 override prices go through ItemPriceCalculator, so price
			// changes and destination can apply. An item-level override falls back to its stored
			// Price when the calculator returns nothing. Below 31 the stored override prices are
			// returned as they are.
			if (currentStateVersion >= 31.0m)
			{
				ItemPriceCalculator itemPriceCalculator = new ItemPriceCalculator(settings);
				// An override set on the specific item wins over the component-wide override.
				// Items that reach here only through the ItemGroup have no entry, so compItemCopy
				// is null and only the component override can apply.
				if (compItemCopy?.OverridePrice == true)
				{
					decimal? compItemPrice = itemPriceCalculator.GetComponentItemPrice(
						currentStateVersion, itemId, componentId, compositeItem.Id, date, destinationId);

					if (compItemPrice.HasValue)
						return compItemPrice.Value;
					else
						return compItemCopy?.Price;
				}

				if (component.OverridePrice)
				{
					decimal? componentPrice = itemPriceCalculator.GetComponentPrice(
						currentStateVersion, componentId, compositeItem.Id, date, destinationId);

					// This can be null when the calculator finds no price. Unlike the item path,
					// there is no fallback to component.Price here.
					return componentPrice;
				} 
			}
			else
			{
				if (compItemCopy?.OverridePrice == true)
				{
					return compItemCopy?.Price;
				}

				if (component.OverridePrice)
				{
					return component.Price;
				}
			}

			return null;
		}

		private static decimal? GetComponentItemPriceOverride(
			Items items,
			ItemGroups itemGroups,
			PriceChanges priceChanges,
			Item compositeItem,
			int componentId,
			int itemId,
			int destinationId,
			DateTime date,
			out CompositeComponent component)
		{
			component = compositeItem.Components.Single(i => i.Id == componentId);
			if (!component.GetItemIds(itemGroups, true).Contains(itemId))
			{
				return null;
			}

			var compItemCopy = component.Items.FirstOrDefault(i => i.ItemId == itemId);

			// Without settings this path always uses the calculator with explicit price changes,
			// like the version 31 and later branch.
			var itemPriceCalculator = new ItemPriceCalculator();

			if (compItemCopy?.OverridePrice == true)
			{
				var compItemPrice = itemPriceCalculator.GetComponentItemPrice(priceChanges, itemId, componentId, compositeItem.Id, date, destinationId);

				if (compItemPrice.HasValue)
					return compItemPrice.Value;
				else
					return compItemCopy?.Price;
			}

			if (component.OverridePrice)
			{
				return itemPriceCalculator.GetComponentPrice(items, priceChanges, componentId, compositeItem.Id, date, destinationId);
			}

			return null;
		}
		/// <summary>
		/// Gets a <see cref="HashSet{T}"/> given a <see cref="CompositeComponent"/>.
		/// </summary>
		/// <param name="component">The <see cref="CompositeComponent"/> to express as an Id <see cref="HashSet{T}"/></param>
		/// <param name="settings">The relevant location's settings.</param>
		/// <param name="includeItemGroupIfAvailable">Sets whether to include item IDs from the defined ItemGroup.</param>
		/// <returns>A <see cref="HashSet{T}"/> containing every Item Id associated with this component (including Item Group ids); or an empty <see cref="HashSet{T}"/> is none are found.</returns>
		/// <exception cref="ArgumentNullException">Thrown if either arguments are equal to null.</exception>
		public static HashSet<Int32> GetItemIds(this CompositeComponent component, ILocationSettings settings, Boolean includeItemGroupIfAvailable = true)
		{
			Guard.ArgumentNotNull(component, "component");
			Guard.ArgumentNotNull(settings, "settings");

			var ids = new HashSet<int>(component.Items.Select(i => i.ItemId));

			// An ItemGroupId of 0 or less means no group. An unknown group id adds nothing instead
			// of failing. Duplicate ids between listed items and the group collapse in the set.
			if (includeItemGroupIfAvailable && component.ItemGroupId > 0)
			{
				var itemGroup = settings.ItemGroups.GetById(component.ItemGroupId);
				if (itemGroup != null)
				{
					ids.AddRange(itemGroup.ItemIds);
				}
			}

			return ids;
		}

		/// <summary>
		/// Gets a <see cref="HashSet{T}"/> given a <see cref="CompositeComponent"/>.
		/// </summary>
		/// <param name="component">The <see cref="CompositeComponent"/> to express as an Id <see cref="HashSet{T}"/></param>
		/// <param name="itemGroups">The relevant location's item groups.</param>
		/// <param name="includeItemGroupIfAvailable">Sets whether to include item IDs from the defined ItemGroup.</param>
		/// <returns>A <see cref="HashSet{T}"/> containing every Item Id associated with this component (including Item Group ids); or an empty <see cref="HashSet{T}"/> is none are found.</returns>
		/// <exception cref="ArgumentNullException">Thrown if either arguments are equal to null.</exception>
		public static HashSet<Int32> GetItemIds(this CompositeComponent component, ItemGroups itemGroups, Boolean includeItemGroupIfAvailable = true)
		{
			Guard.ArgumentNotNull(component, "component");
			Guard.ArgumentNotNull(itemGroups, "itemGroups");

			var ids = new HashSet<int>(component.Items.Select(i => i.ItemId));

			if (includeItemGroupIfAvailable && component.ItemGroupId > 0)
			{
				var itemGroup = itemGroups.GetById(component.ItemGroupId);
				if (itemGroup != null)
				{
					ids.AddRange(itemGroup.ItemIds);
				}
			}

			return ids;
		}

		/// <summary>
		/// Determines if a given combo Item is 'Breakable'.  
		/// A combo is 'Breakable' unless its RestrictComboBreak is set to <c>true</c>.
		/// </summary>
		/// <param name="comboItem">The combo item in question.</param>
		/// <returns><c>true</c> if the combo is 'breakable'; otherwise, returns <c>false</c>.</returns>
		/// <summary>
		/// The combo order item with this id while it is still in the order (a broken combo is
		/// deleted); read by the client core (179) to wait for a break.
		/// </summary>
		public static OrderItem FindComboById(this IEnumerable<OrderItem> items, Int32 comboOrderItemId)
		{
			return items.FirstOrDefault(i => i.Id == comboOrderItemId && !i.Deleted);
		}

		public static Boolean IsComboItemBreakable(Item comboItem)
		{
			Guard.ArgumentNotNull(comboItem, "comboItem");

			// A null RestrictComboBreak counts as breakable, and only an explicit true blocks
			// breaking.
			return comboItem.RestrictComboBreak != true;
		}

		/// <summary>
		/// Sets the price to be displayed on both the component and composite orderItems.
		/// </summary>
		/// <param name="compositeOrderItem">The parent composite order item.</param>
		/// <param name="componentOrderItem">The component order item.</param>
		/// <param name="date">The date.</param>
		/// <param name="settings">The location settings.</param>
		/// <param name="currentStateVersion">The current state version.</param>
		/// <exception cref="ArgumentException">Thrown if compositeOrderItem.Id does not match the componentOrderItem.CompositeOrderItemId</exception>
		public static void SetOrderItemPrices(OrderItem compositeOrderItem, OrderItem componentOrderItem,
			DateTime date, ILocationSettings settings, decimal currentStateVersion)
		{
			// The component must belong to this composite by id, otherwise prices would be applied
			// to an unrelated combo.
			if (compositeOrderItem.Id != componentOrderItem.CompositeOrderItemId)
			{
				throw new ArgumentException("Component order item does not belong to composite order item.");
			}

			decimal? price;
			if (currentStateVersion >= 31.0m)
			{
				ItemPriceCalculator itemPriceCalculator = new ItemPriceCalculator(settings);
				price = itemPriceCalculator.GetPrice(componentOrderItem.ItemId, date,
					componentOrderItem.DestinationId, currentStateVersion);
			}
			else
			{
				// Before version 31 the base price comes from the order line itself at version 30
				// and above. Below 30 it comes from the item settings, whose indexer is used
				// directly here rather than GetById.
				price = currentStateVersion >= 30.0m
				? componentOrderItem.Price
				: settings.Items[componentOrderItem.ItemId].Price;
			}

			CompositeComponent component;
			var compositeItem = settings.Items.GetById(compositeOrderItem.ItemId);
			// This always runs, even without an override, because it also returns the component
			// whose RollupPrice flag is read below.
			var componentOverride = GetComponentItemPriceOverride(currentStateVersion, settings, compositeItem,
					componentOrderItem.CompositeComponentId, componentOrderItem.ItemId, componentOrderItem.DestinationId,
					date, out component);
			if (componentOverride.HasValue)
			{
				price = componentOverride.Value;
			}

			// Roll-up applies only for state versions below 35.0230 or from 36.0010 up to, but not
			// including, 36.0050. In that range a roll-up component adds its price to the
			// composite line and is zeroed itself. Outside it the component always keeps its own
			// price and the composite is left untouched. Example: with a roll-up component priced
			// 1.50 on a composite at 5.00, the composite becomes 6.50 and the component 0.
			if (currentStateVersion < 35.0230m ||
				(currentStateVersion >= 36.0010m && currentStateVersion < 36.0050m))
			{
				if (component.RollupPrice)
				{
					// This adds to the composite's current price, so calling it twice for the same
					// component adds the amount twice. The cast throws if no base price and no
					// override were found.
					compositeOrderItem.Price += (decimal)price;
					componentOrderItem.Price = decimal.Zero;
				}
				else
				{
					componentOrderItem.Price = (decimal)price;
				}
			}
			else
			{
				componentOrderItem.Price = (decimal)price;
			}
		}

		public static void SetOrderItemPrices(OrderItem compositeOrderItem, OrderItem componentOrderItem,
			DateTime date, ItemGroups itemGroups, Items items,
			PriceChanges priceChanges, PriceLevels priceLevels)
		{
			if (compositeOrderItem.Id != componentOrderItem.CompositeOrderItemId)
			{
				throw new ArgumentException("Component order item does not belong to composite order item.");
			}

			// This overload always uses the calculator price with any override, and has no
			// state-version handling or roll-up. The composite price is never changed here. The
			// cast throws when neither a price nor an override is found.
			ItemPriceCalculator itemPriceCalculator = new ItemPriceCalculator();
			decimal? price = itemPriceCalculator.GetPrice(items, priceChanges, priceLevels, componentOrderItem.ItemId, date,
				componentOrderItem.DestinationId);

			CompositeComponent component;
			var compositeItem = items.GetById(compositeOrderItem.ItemId);
			var componentOverride = GetComponentItemPriceOverride(items, itemGroups, priceChanges, compositeItem,
					componentOrderItem.CompositeComponentId, componentOrderItem.ItemId, componentOrderItem.DestinationId,
					date, out component);
			if (componentOverride.HasValue)
			{
				price = componentOverride.Value;
			}

			componentOrderItem.Price = (decimal)price;
		}
		#endregion
	}
}
