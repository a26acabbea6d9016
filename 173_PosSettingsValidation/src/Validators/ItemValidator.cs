/*
 * Checks one Item against the rest of the node settings held by the ValidationContext and records
 * every problem as a validation message rather than stopping at the first. ValidateCore runs the
 * checks in a fixed order: price format, optional and required id references, child collections,
 * composite components, a loop search through nested components, tax rules, prepaid-item
 * restrictions, panel duplicates and SKUs. The helper methods share no state beyond the Item being
 * validated and the messages gathered through the base class, so each can run on its own. Lookups
 * go through GetKeyedSettingsObject, and a null result means the referenced id does not exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pos.Settings.Translation;
using Pos.Settings.Typing;
using Pos.Settings.Validation.Messages;
using Syrator;

namespace Pos.Settings.Validation.Validators
{
	/// <summary>
	/// Provides validation for <see cref="Item"/>.
	/// </summary>
	internal class ItemValidator : NodeSettingsValidator
	{
		/// <summary>
		/// Target cast to Item; it is null when Target is some other type, and every check below
		/// reads through it.
		/// </summary>
		private Item Item { get { return this.Target as Item; } }

		/// <summary>
		/// Initializes a new instance of the <see cref="ItemValidator"/> class.
		/// </summary>
		/// <param name="validationContext">Context within which the <see cref="Item"/> is being validated.</param>
		public ItemValidator(ValidationContext validationContext) : base(validationContext)
		{

		}

		/// <summary>
		/// Called only for panels that already share one PanelId. The group counts as duplicated
		/// when any panel lacks a ScreenId or two panels name the same screen. For example, panel 5
		/// on screens 1 and 2 returns false; panel 5 twice on screen 1, or once on screen 2 and
		/// once with no screen, returns true.
		/// </summary>
		private bool HasDuplicatePanels(IEnumerable<IItemPanel> panels)
		{
			var seenScreenIds = new HashSet<int>();
			foreach (var panel in panels)
			{
				// A panel with no screen makes the group count as duplicated, whatever screens the
				// other panels name.
				if (!panel.ScreenId.HasValue)
				{
					return true;
				}
				// HashSet.Add returns false when the screen id was already seen, which marks the
				// repeat.
				if (!seenScreenIds.Add(panel.ScreenId.Value))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Raises a warning, not an error, when the item has selection panels and any of its
		/// components also has panels. Both counts are taken on the raw collections, without
		/// filtering out deleted entries.
		/// </summary>
		private void ValidateCompositeWithSelectionPanels()
		{
			// With no selection panels there is nothing to conflict with, so the component panels
			// are not inspected.
			if (this.Item.SelectionPanels.Count == 0)
			{
				return;
			}

			var componentsWithPanels = this.Item.Components.Any(i => i.Panels.Count > 0);

			if (componentsWithPanels)
			{
				AddSimpleValidationMessage(ValidationMessages.ComboItemConfiguredWithSelectionPanelAndComponentPanels, ValidationMessageSeverity.Warning);
			}
		}

		/// <summary>
		/// Implements main validation logic for <see cref="Target"/> and tracks encountered <see cref="ValidationMessage"/> instances.
		/// </summary>
		protected override void ValidateCore()
		{
			// Two/zero decimal place price
			if (this.Item.Price.GetPlaceCount() > 2)
			{
				// GetPlaceCount measures the price's decimal places; anything above two is an
				// error, while zero or one place passes.
				AddSimpleValidationMessage(this.Item, ValidationMessages.ItemPriceTwoDecimalPlacesOnly, ValidationMessageSeverity.Error);
			}

			// Modifier tier is valid if included
			if (this.Item.ModifierTierId != null && this.Item.ModifierTierId != 0)
			{
				// An optional reference counts as unset when it is null or 0, so the lookup runs
				// only for a real id; the checks for price level, printer group, tare and video
				// group below use the same rule.
				if (this.ValidationContext.GetKeyedSettingsObject((s) => s.ModifierTiers, this.Item.ModifierTierId.Value) == null)
				{
					AddIdNotFoundError(this.Item.ModifierTierId.Value, "ModifierTierId", DataType.ModifierTier);
				}
			}

			// Price level is valid if included
			if (this.Item.PriceLevelId != null && this.Item.PriceLevelId != 0)
			{
				if (this.ValidationContext.GetKeyedSettingsObject((s) => s.PriceLevels, this.Item.PriceLevelId.Value) == null)
				{
					AddIdNotFoundError(this.Item.PriceLevelId.Value, "PriceLevelId", DataType.PriceLevel);
				}
			}

			// Printer group is valid if included
			if (this.Item.PrinterGroupId != null && this.Item.PrinterGroupId != 0)
			{
				if (this.ValidationContext.GetKeyedSettingsObject((s) => s.PrinterGroups, this.Item.PrinterGroupId.Value) == null)
				{
					AddIdNotFoundError(this.Item.PrinterGroupId.Value, "PrinterGroupId", DataType.PrinterGroup);
				}
			}

			// Revenue center must exit
			var revCenter = this.ValidationContext.GetKeyedSettingsObject((s) => s.RevenueCenters, this.Item.RevenueCenterId);
			// The revenue center is required, so its id is looked up even when 0. The result is
			// kept in revCenter for the tax fallback further down.
			if (revCenter == null)
			{
				AddIdNotFoundError(this.Item.RevenueCenterId, "RevenueCenterId", DataType.RevenueCenter);
			}

			// Tare is valid if included
			if (this.Item.TareId != null && this.Item.TareId != 0)
			{
				if (this.ValidationContext.GetKeyedSettingsObject((s) => s.Tares, this.Item.TareId.Value) == null)
				{
					AddIdNotFoundError(this.Item.TareId.Value, "TareId", DataType.Tare);
				}
			}

			// Video group is valid if included
			if (this.Item.VideoGroupId != null && this.Item.VideoGroupId != 0)
			{
				if (this.ValidationContext.GetKeyedSettingsObject((s) => s.KitchenVideoGroups, this.Item.VideoGroupId.Value) == null)
				{
					AddIdNotFoundError(this.Item.VideoGroupId.Value, "VideoGroupId", DataType.KitchenVideoGroup);
				}
			}

			// Ensure that child objects reference valid members
			this.ValidateChildCollection(this.Item.Ingredients, (i) => i.ItemId, (s) => s.Items, "ItemId", DataType.Item);
			this.ValidateSortPositions(this.Item.Ingredients, (i) => i.Position);
			this.ValidateChildCollection(this.Item.ModifierGroups, (i) => i.ModifierGroupId, (s) => s.ModifierGroups, "ModifierGroupId", DataType.ModifierGroup);
			this.ValidateSortPositions(this.Item.ModifierGroups, (i) => i.Position);

			this.ValidateChildCollection(this.Item.Taxes, (i) => i.TaxId, (s) => s.Taxes, "TaxId", DataType.Tax);



			// Ensure that child components reference valid members
			foreach (var component in this.Item.Components.WhereNotDeleted())
			{
				// Each non-deleted component is checked on its own; problems found in one
				// component do not stop the others being checked.
				ValidateItemCompositeComponent(component);
			}

			// Validate no grandchildren items match a child component item
			var recursion = !ValidateItemCompositeComponents(Item.Components.WhereNotDeleted(), new HashSet<int> { Item.Id });
			// The search is seeded with the item's own Id, so a component that leads back to this
			// item, directly or through nested components, is reported as a loop.
			if (recursion)
			{
				AddSimpleValidationMessage(Item, ValidationMessages.ComboItemComponentLoop, ValidationMessageSeverity.Error);
			}

			// Verify that there are Active Taxes assigned.
			var taxCount = Item.Taxes.Count(t => !t.IsDeleted);

			// No item tax items, check RVC taxes;
			if (taxCount == 0)
			{
				// Runs only when the item has no non-deleted taxes of its own. The comparison with
				// true turns a missing revenue center (null) into false, so the warning below is
				// still raised.
				var atLeastOneRevCenterTax = revCenter?.Taxes.Any(x => !x.IsDeleted) == true;
				if (!atLeastOneRevCenterTax)
				{
					var message = "No taxes assigned.";

					// The message names the revenue center only when one was found; otherwise the
					// generic text is kept.
					if (revCenter != null)
					{
						message = $"No taxes assigned directly or through its revenue center ({revCenter.Name}).";
					}

					AddSimpleValidationMessage(message, ValidationMessageSeverity.Warning);
				}
			}
			else
			{
				// Validate tax quantity, not more than one CompoundTax&NonInclusive/CompoundTax&Inclusive Allowed per Item
				var itemTaxes = Item.Taxes
									.Select(i =>
										ValidationContext.GetKeyedSettingsObject((j) => j.Taxes, i.TaxId))
									.Where(i => i != null)
									.ToList();

				// Tax ids that resolve to nothing were dropped above. The error needs both kinds
				// at once: taxes A (compound, not inclusive) and B (compound, inclusive) give an
				// error, while two compound non-inclusive taxes do not.
				var compoundTaxNonInclusive = itemTaxes.Any(i => i.CompoundTax && !i.IsInclusive);

				if (compoundTaxNonInclusive)
				{
					var hasTaxCompoundWithInclusive = itemTaxes.Any(i => i.CompoundTax && i.IsInclusive);

					if (hasTaxCompoundWithInclusive)
					{
						AddSimpleValidationMessage(string.Format(ValidationMessages.TaxCompoundInclusiveAndExclusiveError), ValidationMessageSeverity.Error);
					}
				}
			}

			if (Item.Type == ItemType.PrepaidItem)
			{
				// Prepaid items get an extra set of restrictions in ValidatePrepaidItem, in
				// addition to the general checks above.
				ValidatePrepaidItem();
			}

			if (Item.IncludedModifiers != null && Item.IncludedModifiers.Any())
			{
				// The null check here guards the position check against a missing collection.
				ValidItemIncludedModifierPositions(Item.IncludedModifiers);
			}

			// Validate selection
			ValidateItemPanels(Item.SelectionPanels);
			// Modify panels follow the same screen and panel rules as selection panels.
			ValidateItemPanels(Item.ModifyPanels);

			ValidateCompositeWithSelectionPanels();

			// The item name is passed so each SKU message can say which item it belongs to.
			ValidateSkus(this.Item.Skus, this.Item.Name);
		}

		/// <summary>
		/// Every SKU entry is checked, and each one with a null or empty Sku value gets its own
		/// error.
		/// </summary>
		void ValidateSkus(List<ItemSku> skus, string itemName)
		{
			foreach (var itemSku in skus)
			{
				if (string.IsNullOrEmpty(itemSku.Sku))
				{
					AddSimpleValidationMessage(itemSku, $"{nameof(ItemSku)}: {itemSku.Id} invalid sku for item: {itemName}", ValidationMessageSeverity.Error);
				}
			}
		}
		void ValidItemIncludedModifierPositions(IEnumerable<ItemIncludedModifier> includedModifiers)
		{
			// Find returns only the first modifier with a negative position, so at most one error
			// is raised however many are bad; a position of 0 is accepted.
			var badPositionsItemIncludedModifier = includedModifiers.ToList().Find(i => i.Position < 0);
			if (badPositionsItemIncludedModifier != null)
			{
				AddSimpleValidationMessage(badPositionsItemIncludedModifier, $"{nameof(ItemIncludedModifier)}:{badPositionsItemIncludedModifier.ItemId} invalid {nameof(ItemIncludedModifier.Position)} value: {badPositionsItemIncludedModifier.Position}", ValidationMessageSeverity.Error);
			}
		}

		/// <summary>
		/// Checks a single component and returns early when it has no item group, no items and no
		/// non-deleted panels, because the later checks need at least one source of items or
		/// panels.
		/// </summary>
		private void ValidateItemCompositeComponent(ItemCompositeComponent component)
		{
			// Each composite component will have either an Item Group ID or a collection of Items.
			bool hasItemGroup = !NullableHelper.IsNullOrZero(component.ItemGroupId);
			// This count includes deleted items, while hasPanels looks only at non-deleted panels.
			bool hasItems = component.Items.Count > 0;
			bool hasPanels = component.Panels.AnyNotDeleted();

			if (!hasItemGroup && !hasItems && !hasPanels)
			{
				AddSimpleValidationMessage(component, ValidationMessages.InvalidItemComponent, ValidationMessageSeverity.Error);
				return;
			}

			// See if any items have been included in the composite component.
			List<Item> allComponentItems = new List<Item>();

			// Ensure that the Item Group ID is valid, if one has been assigned.
			if (!NullableHelper.IsNullOrZero(component.ItemGroupId))
			{
				// A missing group and a group containing a prepaid item are both errors; only a
				// valid group adds its resolvable items to allComponentItems.
				var itemGroup = ValidationContext.GetKeyedSettingsObject((s) => s.ItemGroups, component.ItemGroupId.Value);

				if (itemGroup == null)
				{
					AddIdNotFoundError(component, component.ItemGroupId.Value, "ItemGroupId", DataType.ItemGroup);
				}
				else if (itemGroup.ContainsPrepaidItem(this.ValidationContext))
				{
					AddSimpleValidationMessage(component, ValidationMessages.PrepaidItemsCannotBeComboComponent, ValidationMessageSeverity.Error);
				}
				else
				{
					// Collect items included in item group as potential component items
					foreach (var itemGroupItem in itemGroup.Items)
					{
						var item = this.ValidationContext.GetKeyedSettingsObject((s) => s.Items, itemGroupItem.ItemId);

						if (item != null)
						{
							allComponentItems.Add(item);
						}
					}
				}
			}

			// Deleted items are left out here, and this array is reused for the duplicate and
			// default checks below.
			var componentItems = component.Items.WhereNotDeleted().ToArray();

			foreach (var compositeComponentItem in componentItems)
			{
				// First ensure that the item is not missing
				var item = ValidationContext.GetKeyedSettingsObject((s) => s.Items, compositeComponentItem.ItemId);

				if (item == null)
				{
					AddIdNotFoundError(compositeComponentItem, compositeComponentItem.ItemId, "ItemId", DataType.Item);
				}
				else
				{
					// Collect items directly included in the component
					allComponentItems.Add(item);
				}
			}

			// Checked only while the parent item is active and not deleted. All returns true on an
			// empty list, so a component with no resolvable items (for example one with only
			// panels) also gets this error.
			if (Item.IsActive && !Item.IsDeleted)
			{
				if (allComponentItems.All(i => !i.IsActive))
				{
					AddSimpleValidationMessage(string.Format(ValidationMessages.ComboComponentDoesNotHaveAnyActiveItems, component.Name), ValidationMessageSeverity.Error);
				}
			}

			// Validate no duplicate Items at same level
			if (componentItems.Select(i => i.ItemId).Distinct().ToArray().Length != componentItems.Length)
			{
				// Distinct shrinks the list when an ItemId repeats: ids [3, 3, 7] give 2 distinct
				// against 3 entries, so the error is raised.
				AddSimpleValidationMessage(component, ValidationMessages.CompositeComponentItemsDuplicateItem, ValidationMessageSeverity.Error);
			}

			// Validate no more than 1 default item per component
			if (componentItems.Count(i => i.IsDefault) > 1)
			{
				// More than one default item in a component is an error; zero defaults pass.
				AddSimpleValidationMessage(component, ValidationMessages.CompositeComponentItemsMoreThanOneDefault, ValidationMessageSeverity.Error);
			}

			// validate the component panels exists.
			foreach (var panelComponent in component.Panels.WhereNotDeleted())
			{
				if (ValidationContext.GetKeyedSettingsObject(s => s.Panels, panelComponent.PanelId) == null)
				{
					AddIdNotFoundError(panelComponent, panelComponent.PanelId, "PanelId", DataType.Panel);
				}

				// The screen is optional for component panels; only null skips the check, and 0 is
				// looked up like any other id.
				if (panelComponent.ScreenId != null)
				{
					if (this.ValidationContext.GetKeyedSettingsObject((s) => s.Screens, panelComponent.ScreenId.Value) == null)
					{
						AddIdNotFoundError(panelComponent, panelComponent.ScreenId.Value, "ScreenId", DataType.Screen);
					}
				}
			}
		}

		/// <summary>
		/// Depth-first walk through nested components. Returns false as soon as an item id is
		/// already in itemIds, the set of ids on the current path from the root item.
		/// </summary>
		private bool ValidateItemCompositeComponents(IEnumerable<ItemCompositeComponent> components, HashSet<int> itemIds)
		{
			foreach (var component in components)
			{
				foreach (var compositeComponentItem in component.Items.WhereNotDeleted())
				{
					if (itemIds.Contains(compositeComponentItem.ItemId))
					{
						return false;
					}

					var item = ValidationContext.GetKeyedSettingsObject((s) => s.Items, compositeComponentItem.ItemId);
					if (item == null)
					{
						return true;
					}

					// Each branch gets its own copy of the set, so only ancestors count. Item 1 →
					// 2 → 1 is a loop, but items 2 and 3 both containing item 4 is not.
					var subItemIds = new HashSet<int>(itemIds) { compositeComponentItem.ItemId };
					if (!ValidateItemCompositeComponents(item.Components.WhereNotDeleted(), subItemIds))
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Reports panels placed twice on one screen, then panels repeated by PanelId, counting
		/// only non-deleted entries.
		/// </summary>
		private void ValidateItemPanels(IEnumerable<IItemPanel> panels)
		{
			if (!panels.Any())
			{
				return;
			}
			// remove deleted, so we can validate if we have duplicates & more then one panel
			var activeItemPanels = panels.Where(i => !i.IsDeleted).ToArray();

			if (activeItemPanels.Length == 0)
			{
				return;
			}

			foreach (var panelsByScreenId in activeItemPanels.GroupBy(i => i.ScreenId))
			{
				var itemPanels = panelsByScreenId.ToArray();
				if (itemPanels.Length > 1)
				{
					var error = new DuplicateIdInCollectionError(panels, 0, itemPanels[0].ScreenId, "ScreenId", DataType.Screen);
					if (itemPanels[0].ScreenId == null)
					{
						// Null screens group together; for that group the message is replaced so
						// it speaks of "any" screen rather than a null id.
						error.GetUserMessageOverride = () => string.Format(ValidationMessages.ObjectUsedMoreThanOnce, MessageUtilities.FormatSubjectObject(ValidationMessages.Any, DataType.Screen));
					}

					AddMessage(error);
				}
			}

			foreach (var panelsByScreenId in activeItemPanels.GroupBy(i => i.PanelId))
			{
				var itemPanels = panelsByScreenId.ToArray();
				if (itemPanels.Length > 1)
				{
					// The same PanelId on several distinct screens is allowed; HasDuplicatePanels
					// decides whether the repeat is an error.
					if (HasDuplicatePanels(itemPanels))
					{
						AddMessage(new DuplicateIdInCollectionError(panels, 0, panelsByScreenId.Key, "PanelId", DataType.Panel));
					}
				}
			}
		}
		/// <summary>
		/// Each restriction is checked on its own, so a prepaid item breaking several rules gets
		/// one error for each.
		/// </summary>
		private void ValidatePrepaidItem()
		{
			if (Item.PrepaidItemType == null)
			{
				AddSimpleValidationMessage(ValidationMessages.PrepaidItemTypeRequired, ValidationMessageSeverity.Error);
			}


			// Any non-null printer group is rejected here, including 0, which ValidateCore treats
			// as unset.
			if (Item.PrinterGroupId != null)
			{
				AddSimpleValidationMessage(ValidationMessages.PrepaidItemsCannotBeUsedWithPrinterGroups, ValidationMessageSeverity.Error);
			}

			if (Item.VideoGroupId != null)
			{
				AddSimpleValidationMessage(ValidationMessages.PrepaidItemsCannotBeUsedWithKitchenVideoGroups, ValidationMessageSeverity.Error);
			}

			if (Item.ChildPrices.AnyNotDeleted())
			{
				AddSimpleValidationMessage(ValidationMessages.PrepaidItemsNoChildPrices, ValidationMessageSeverity.Error);
			}

			if (Item.Components.AnyNotDeleted())
			{
				AddSimpleValidationMessage(ValidationMessages.PrepaidItemsNoComponents, ValidationMessageSeverity.Error);
			}

			if (Item.IncludedModifiers.AnyNotDeleted())
			{
				AddSimpleValidationMessage(ValidationMessages.PrepaidItemsNoIncludedModifiers, ValidationMessageSeverity.Error);
			}

			if (Item.Ingredients.AnyNotDeleted())
			{
				AddSimpleValidationMessage(ValidationMessages.PrepaidItemsNoIngredients, ValidationMessageSeverity.Error);
			}

			if (Item.ModifierGroups.AnyNotDeleted())
			{
				AddSimpleValidationMessage(ValidationMessages.PrepaidItemsNoModifierGroups, ValidationMessageSeverity.Error);
			}

			if (Item.ModifyPanels.AnyNotDeleted())
			{
				AddSimpleValidationMessage(ValidationMessages.PrepaidItemsNoModifyPanels, ValidationMessageSeverity.Error);
			}

			if (Item.SelectionPanels.AnyNotDeleted())
			{
				AddSimpleValidationMessage(ValidationMessages.PrepaidItemsNoSelectionPanels, ValidationMessageSeverity.Error);
			}

			// This one is a requirement rather than a ban: at least one non-deleted SKU must
			// exist.
			if (!Item.Skus.AnyNotDeleted())
			{
				AddSimpleValidationMessage(ValidationMessages.PrepaidItemSkuRequired, ValidationMessageSeverity.Error);
			}
		}
	}
}
