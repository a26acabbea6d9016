/*
 * Converts item changes so that composite components are expressed as per-item entries with price
 * overrides. Execute stores the context and settings. ConvertItem then parses the item Id into
 * _itemId and sends each ChildPrices child to ConvertChildPrice and each Components child to
 * ConvertComponent. ConvertChildPrice pushes a changed child price into every composite entry that
 * uses it. ConvertComponent reads component properties into the fields, then uses item group
 * prices from settings to write either one price on the component or an entry per item, and
 * finally moves the default item. The fields carry state between these methods within one Execute
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Collections.Generic;

namespace Pos.Settings.Changes.Conversion.V8
{
    using ItemGroup = Pos.ItemGroup;

	internal class CompositeComponentConversion : ChangesetConversion
	{
		/// <summary>
		/// Together with the next fields, this is filled from one component's properties by
		/// InitializeProperties, which resets them for each component. Null means the property was
		/// absent or not an integer.
		/// </summary>
		private int? _childPriceId;
		private int _compositeComponentId;
		private ChangesetConverterContext _context;
		private int? _defaultItemId;
		private Func<ILocationSettings> _getSettings;
		private int? _itemGroupId;
		/// <summary>
		/// Id of the item change being converted, set by ConvertItem. ConvertChildPrice and the
		/// Edit path of ConvertComponent look it up in settings.
		/// </summary>
		private int _itemId;
		/// <summary>
		/// Thread-static and refreshed by every Execute, so each thread reads the settings its own
		/// converter set.
		/// </summary>
		[ThreadStatic]
		private static ILocationSettings _settings;

		public CompositeComponentConversion(string path, Func<ILocationSettings> getSettings) : base(path)
		{
			_getSettings = getSettings;
		}

		private void ConvertChildPrice(Item changeItem)
		{
			// The first context item is the outer change, and composite edits are appended to it.
			// This only runs when that item is the Items target, compared case-insensitively.
			var targetItem = _context.Items.FirstOrDefault() as TargetItem;
			if (targetItem == null || String.Compare(targetItem.Name, "Items", true) != 0)
			{
				return;
			}

			Pos.Item item;
			if (!_settings.Items.TryGetValue(_itemId, out item))
			{
				return;
			}

			if (changeItem.Type == ItemType.Delete || changeItem.Type == ItemType.Target)
			{
				return;
			}

			var parentItem = (ParentItem)changeItem;
			int? itemChildPriceId = default(int?);
			decimal? itemChildPriceValue = default(decimal?);		
			// When Id or Price appears more than once, the last parsable value wins. Unparsable
			// values are ignored, and both values must be found to continue.
			foreach (var property in parentItem.Properties)
			{
				switch (property.Name)
				{
					case "Id":
						int i;
						if (!int.TryParse(property.Value, out i))
						{
							break;
						}
						itemChildPriceId = i;
						break;

					case "Price":
						decimal d;
						if (decimal.TryParse(property.Value, out d))
						{
							itemChildPriceValue = d;
						}
						break;
				}
			}

			if (!itemChildPriceId.HasValue || !itemChildPriceValue.HasValue)
			{
				return;
			}

			// The Id in the change is the child price record's Id; matching component entries are
			// then found by its ChildPriceId.
			var itemChildPrice = item.ChildPrices.FirstOrDefault(i => i.Id == itemChildPriceId);
			if (itemChildPrice == null)
			{
				return;
			}

			var compositeItems = _settings.Items.Values.Where(i => i.ItemType == Pos.ItemType.Composite);
            foreach (var compositeItem in compositeItems)
            {
                foreach (var CompositeComponent_ in compositeItem.Components)
                {
                    foreach (var componentItem in CompositeComponent_.Items.Where(i => i.ChildPriceId == itemChildPrice.ChildPriceId && i.ItemId == _itemId))
                    {
                        // Each matching entry gets its own nested chain. The composite's EditItem
                        // holds a Components target, whose component EditItem holds an Items
                        // target with an override of the entry's price. For example, a Price of
                        // 2.50 on a child price of item 12 reaches every composite entry with
                        // ItemId 12 and that ChildPriceId.
                        EditItem childPriceItem = new EditItem(new Properties
                         {
                           new Property("ChildPriceId", componentItem.ChildPriceId.ToString()),
                           new Property("Id", componentItem.Id.ToString()),
                           new Property("OverridePrice", true.ToString()),
                           new Property("Price", itemChildPriceValue.ToString())
                        });

                        TargetItem innerTargetItem = new TargetItem("Items");
                        innerTargetItem.Children.Add(childPriceItem);

                        EditItem itemEditItem = new EditItem(new Properties
                        {
                           new Property("Id", CompositeComponent_.Id.ToString())
                        });
                        itemEditItem.Children.Add(innerTargetItem);

                        TargetItem compTargetItem = new TargetItem("Components");
                        compTargetItem.Children.Add(itemEditItem);

                        EditItem targetEditItem = new EditItem(new Properties
                        {
                            new Property("Id", compositeItem.Id.ToString())
                        });
                        targetEditItem.Children.Add(compTargetItem);

                        targetItem.Children.Add(targetEditItem);
                    }
                }
            }
		}

		private void ConvertComponent(Item changeItem)
		{
			if (changeItem.Type == ItemType.Delete || changeItem.Type == ItemType.Target)
			{
				return;
			}

			var parentItem = (ParentItem)changeItem;

			// InitializeProperties also removes the ItemId property from the change. A component
			// with neither a ChildPriceId nor a parsable ItemId is otherwise left as is.
			InitializeProperties(parentItem);
			if (!_childPriceId.HasValue && !_defaultItemId.HasValue)
			{
				return;
			}

			CompositeComponent component = null;
			Pos.Item item;
			// Edits resolve the existing component from the composite item in settings. New
			// components are built from the parsed values, with absent ones as 0. Any other item
			// type leaves component null and ends the method.
			if (parentItem.Type == ItemType.Edit)
			{
				if (!_settings.Items.TryGetValue(_itemId, out item) || item.ItemType != Pos.ItemType.Composite)
				{
					return;
				}

				component = item.Components.FirstOrDefault(i => i.Id == _compositeComponentId);
			}
			else if (parentItem.Type == ItemType.New)
			{
				component = new CompositeComponent
				{
					ChildPriceId = _childPriceId.GetValueOrDefault(),
					Id = _compositeComponentId,
					ItemGroupId = _itemGroupId.GetValueOrDefault()
				};
			}

			if (component == null)
			{
				return;
			}

			// Collects per-entry changes from both branches below; it is attached to the component
			// only if something was added.
			TargetItem targetItem = new TargetItem("Items");
			if (_childPriceId.HasValue)
			{
				HashSet<decimal?> prices = new HashSet<decimal?>();
				HashSet<int> itemIds = new HashSet<int>();
				// A positive ChildPriceId collects the distinct prices of that child price across
				// the group's items found in settings. An item without that child price adds null,
				// which counts as one more distinct value.
				if (_childPriceId.Value > 0)
				{
					ItemGroup itemGroup;
					// A group parsed from the change takes precedence over the component's
					// existing group.
					var itemGroupId = _itemGroupId ?? component.ItemGroupId;
					if (_settings.ItemGroups.TryGetValue(itemGroupId, out itemGroup))
					{
						itemIds.AddRange(itemGroup.ItemIds);
					}

					foreach (var itemId in itemIds)
					{
						if (_settings.Items.TryGetValue(itemId, out item))
						{
							var itemChildPrice = item.ChildPrices.FirstOrDefault(k => k.ChildPriceId == _childPriceId);
							prices.Add(itemChildPrice?.Price);
						}
					}
				}

				// With no prices (ChildPriceId of zero or less, or no group items found in
				// settings), the component gets the ChildPriceId without an override and with an
				// empty Price.
				if (prices.Count == 0)
				{
					parentItem.Properties.RemoveFirst(i => String.Compare(i.Name, "ChildPriceId", true) == 0);
					parentItem.Properties.Add(new Property("ChildPriceId", _childPriceId.Value.ToString()));
					parentItem.Properties.Add(new Property("OverridePrice", false.ToString()));
					parentItem.Properties.Add(new Property("Price", string.Empty));
				}
				else if (prices.Count == 1)
				{
					// One shared price moves onto the component itself. If every group item prices
					// child price 3 at 1.50, the component gets OverridePrice True and Price 1.50.
					// A shared null means no item had that child price, and nothing is written.
					var childPrice = prices.First();
					if (childPrice != null)
					{
						var value = childPrice != null ? childPrice.ToString() : string.Empty;
						parentItem.Properties.RemoveFirst(i => String.Compare(i.Name, "ChildPriceId", true) == 0);
						parentItem.Properties.Add(new Property("ChildPriceId", _childPriceId.ToString()));
						parentItem.Properties.Add(new Property("OverridePrice", (childPrice != null).ToString()));
						parentItem.Properties.Add(new Property("Price", value));
					}
				}
				else
				{
					// Differing prices cannot sit on the component, so each item gets its own
					// entry.
					ConvertComponentChildPriceId(targetItem, component, _childPriceId.Value, itemIds);
				}
			}

			// This runs after the child price step because ConvertComponentChildPriceId clears
			// _defaultItemId once it has flagged the default item, which skips this call.
			if (_defaultItemId.HasValue)
			{
				ConvertComponentItemId(parentItem, targetItem, component, _defaultItemId.Value, _childPriceId);
			}

			if (targetItem.Children.Count > 0)
			{
				parentItem.Children.Add(targetItem);
			}
		}

		private void ConvertComponentChildPriceId(TargetItem targetItem, CompositeComponent component, int childPriceId, IEnumerable<int> itemGroupItemIds)
		{
			// Maps each existing entry's ItemId to its entry Id; duplicate ItemIds among the
			// component's items make ToDictionary throw.
			var itemIdChangesetId = component.Items.ToDictionary(i => i.ItemId, i => i.Id);
			var itemIds = new HashSet<int>(itemIdChangesetId.Keys);
			itemIds.AddRange(itemGroupItemIds);
			// Existing entries and group items are covered together. Items missing from settings,
			// or lacking this child price, get no entry.
			foreach (var itemId in itemIds)
			{
				Pos.Item item;
				if (_settings.Items.TryGetValue(itemId, out item))
				{
					var itemChildPrice = item.ChildPrices.FirstOrDefault(i => i.ChildPriceId == childPriceId);
					if (itemChildPrice != null)
					{
						int changesetId;
						if (itemIdChangesetId.TryGetValue(itemId, out changesetId))
						{
							EditItem editItem = new EditItem(new Properties
							{
							   new Property("ChildPriceId", itemChildPrice.ChildPriceId.ToString()),
							   new Property("Id", changesetId.ToString()),
							   new Property("OverridePrice", true.ToString()),
							   new Property("Price", itemChildPrice.Price.ToString())
							});
							targetItem.Children.Add(editItem);
						}
						else
						{
							// New entry Ids continue after the existing and already queued
							// entries: with 3 existing entries and 2 queued changes, the next Id
							// is 6.
							var properties = new Properties
							{
								new Property("ChildPriceId", itemChildPrice.ChildPriceId.ToString()),
								new Property("Id", (component.Items.Count + targetItem.Children.Count + 1).ToString()),
								new Property("ItemId", itemId.ToString()),
								new Property("OverridePrice", true.ToString()),
								new Property("Price", itemChildPrice.Price.ToString())
							};
							if (_defaultItemId.HasValue && _defaultItemId.Value == itemId)
							{
								properties.Add(new Property("IsDefault", true.ToString()));
								_defaultItemId = null; // do not apply to anymore items
							}

							NewItem newItem = new NewItem(properties);
							targetItem.Children.Add(newItem);
						}
					}
				}
			}
		}

		/// <summary>
		/// Replaces a component's entries with those of an item group. Every existing entry gets a
		/// DeleteItem, then each of the group's items, plus a positive defaultItemId, gets a
		/// NewItem.
		/// </summary>
		private void ConvertComponentItemGroupId(TargetItem targetItem, CompositeComponent component, int itemGroupId, int? defaultItemId, int? childPriceId)
		{
			// remove existing items
			foreach (var item in component.Items)
			{
				Properties properties1;
				properties1 = new Properties();
				properties1.Add(new Property("Id", item.Id.ToString()));
				DeleteItem deleteItem = new DeleteItem(properties1);
				targetItem.Children.Add(deleteItem);
			}

			// add items in item group
			var itemIds = new HashSet<int>();
			ItemGroup itemGroup;
			if (_settings.ItemGroups.TryGetValue(itemGroupId, out itemGroup))
			{
				itemIds.AddRange(itemGroup.ItemIds);
			}

			if (defaultItemId.GetValueOrDefault() > 0)
			{
				itemIds.Add(defaultItemId.Value);
			}

			foreach (var itemId in itemIds)
			{
				Pos.Item item;
				if (_settings.Items.TryGetValue(itemId, out item))
				{
					// A null childPriceId matches no child price, so no override is written in
					// that case.
					var itemChildPrice = item.ChildPrices.FirstOrDefault(k => k.ChildPriceId == childPriceId);						
					Properties properties1;
					properties1 = new Properties();
					// Ids count the queued deletes too, so after 2 deletes the first new entry
					// gets Id 3.
					properties1.Add(new Property("Id", (targetItem.Children.Count + 1).ToString()));
					properties1.Add(new Property("ItemId", itemId.ToString()));
					if (defaultItemId == itemId)
					{
						properties1.Add(new Property("IsDefault", true.ToString()));
					}

					if (itemChildPrice != null)
					{
						properties1.Add(new Property("ChildPriceId", itemChildPrice.ChildPriceId.ToString()));
						properties1.Add(new Property("OverridePrice", true.ToString()));
						properties1.Add(new Property("Price", itemChildPrice.Price.ToString()));
					}

					NewItem newItem = new NewItem(properties1);
					targetItem.Children.Add(newItem);
				}
			}
		}

		/// <summary>
		/// Moves the default flag to itemId. An existing default for another item is cleared first,
		/// and that clear stays queued even if the method returns early below.
		/// </summary>
		private void ConvertComponentItemId(ParentItem parentItem, TargetItem targetItem, CompositeComponent component, int itemId, int? childPriceId)
		{
			var defaultItem = component.DefaultItem;
			if (defaultItem != null && defaultItem.ItemId != itemId)
			{
				EditItem editItem = new EditItem(new Properties
				{
					new Property("Id", defaultItem.Id.ToString()),
					new Property("IsDefault", false.ToString())
				});
				targetItem.Children.Add(editItem);
			}
			
			Pos.Item item = null;
			// Only Edit and New parents reach this point, since ConvertComponent returns when no
			// component was resolved; an edit also needs itemId to exist in settings.
			if (parentItem.Type == ItemType.Edit)
			{
				if (itemId == 0 || !_settings.Items.TryGetValue(itemId, out item))
				{
					return;
				}
			}
			else if (parentItem.Type == ItemType.New)
			{
				// A new component looks up child prices on a default-constructed Pos.Item instead
				// of an item from settings.
				item = new Pos.Item();
			}

			var itemChildPrice = item.ChildPrices.FirstOrDefault(k => k.ChildPriceId == childPriceId);
			defaultItem = component.Items.FirstOrDefault(i => i.ItemId == itemId);
			// An item already in the component is edited in place under its entry Id. Otherwise a
			// NewItem carrying ItemId gets the next Id, counted as in
			// ConvertComponentChildPriceId.
			var id = defaultItem != null ? defaultItem.Id : component.Items.Count + targetItem.Children.Count + 1;
			var properties = new Properties
			{
				new Property("Id", id.ToString()),
				new Property("IsDefault", true.ToString())
			};

			if (defaultItem == null)
			{
				properties.Add(new Property("ItemId", itemId.ToString()));
			}

			if (itemChildPrice != null)
			{
				properties.Add(new Property("ChildPriceId", itemChildPrice.ChildPriceId.ToString()));
				properties.Add(new Property("OverridePrice", true.ToString()));
				properties.Add(new Property("Price", itemChildPrice.Price.ToString()));
			}
			
			ParentItem newOrEditItem;
			if (defaultItem != null)
			{
				newOrEditItem = new EditItem(properties);
			}
			else
			{
				newOrEditItem = new NewItem(properties);
			}

			targetItem.Children.Add(newOrEditItem);
		}

		private void ConvertItem(Item changeItem)
		{
			if (changeItem.Type == ItemType.Delete || changeItem.Type == ItemType.Target)
			{
				return;
			}

			var parentItem = (ParentItem)changeItem;
			var property = parentItem.Properties.FirstOrDefault(i => i.Name == "Id");
			// A missing or non-integer Id skips the item; on failure, TryParse sets _itemId to 0.
			if (!int.TryParse(property?.Value, out _itemId))
			{
				return;
			}

			var childPricesTargetItem = parentItem.Children.OfType<TargetItem>().FirstOrDefault(i => i.Name == "ChildPrices");
			if (childPricesTargetItem != null)
			{
				foreach (var childItem in childPricesTargetItem.Children)
				{
					ConvertChildPrice(childItem);
				}
			}

			var componentTargetItem = parentItem.Children.OfType<TargetItem>().FirstOrDefault(i => i.Name == "Components");
			if (componentTargetItem == null)
			{
				return;
			}

			foreach (var childItem in componentTargetItem.Children)
			{
				ConvertComponent(childItem);
			}
		}

		public override void Execute(Item item, ChangesetConverterContext context)
		{
			// Must be set before ConvertItem, since ConvertChildPrice reads the outer Items target
			// from it.
			_context = context;
			_settings = _getSettings();
			if (_settings == null)
			{
				return;
			}

			ConvertItem(item);
		}

		private void InitializeProperties(ParentItem parentItem)
		{
			_childPriceId = null;
			_compositeComponentId = 0;

			_defaultItemId = null;
			_itemGroupId = null;

			// Scans backwards so RemoveAt does not shift properties still to be visited. With
			// duplicates, the earliest property in the list is read last and wins.
			for (int i = parentItem.Properties.Count - 1; i >= 0; i--)
			{
				var property = parentItem.Properties[i];
				bool removeProperty = false;
				switch (property.Name)
				{
					case "ChildPriceId":
						int childPriceId;
						if (!int.TryParse(property.Value, out childPriceId))
						{
							break;
						}

						_childPriceId = childPriceId;
						break;

					case "Id":
						int compositeComponentId;
						if (!int.TryParse(property.Value, out compositeComponentId))
						{
							break;
						}

						_compositeComponentId = compositeComponentId;
						break;

					case "ItemGroupId":
						int itemGroupId;
						if (!int.TryParse(property.Value, out itemGroupId))
						{
							break;
						}

						_itemGroupId = itemGroupId;
						break;

					// ItemId is removed whether or not it parses; a parsable value becomes the
					// component's default item.
					case "ItemId":
						int defaultItemId;
						if (int.TryParse(property.Value, out defaultItemId))
						{
							_defaultItemId = defaultItemId;
						}

						removeProperty = true;
						break;
				}

				if (removeProperty)
				{
					parentItem.Properties.RemoveAt(i);
				}
			}
		}
	}
}
