using System;
using System.Collections.Generic;
using System.Linq;
using Pos.Settings;

namespace Pos.State.Ordering.Calculation
{
	/// <summary>
	/// This class is collection of ItemsTaxesAssociations.
	/// </summary>
	internal class ItemsTaxesAssociationCollection50_I_F
	{
		private readonly ILocationSettings _settings;
		private readonly decimal _stateVersion;

		private readonly List<ItemsTaxesAssociation50_I_F> _itemsTaxesAssociations = new List<ItemsTaxesAssociation50_I_F>();
		public List<ItemsTaxesAssociation50_I_F> ItemsTaxesAssociations { get { return _itemsTaxesAssociations; } }

		public ItemsTaxesAssociationCollection50_I_F(ILocationSettings settings, decimal stateVersion)
		{
			_settings = settings;
			_stateVersion = stateVersion;
		}

		/// <summary>
		/// Adds the Item and its associated compound taxIds to a ItemsTaxesAssociation group. If the
		/// group already exists the Item gets added to the existing group.  If the group doesn't
		/// exist a new ItemsTaxesAssociation object is created holding the Item.
		/// </summary>
		/// <param name="item">Item to be processed</param>
		/// <param name="taxIdsForItem">TaxIds associated with the item</param>
		private void AddItemToAssociatedTaxGroup(ITaxedItem item, IEnumerable<int> taxIdsForItem)
		{
			// Groups match when both hold the same tax ids: the counts are equal and none of the
			// group's ids is missing from the item's list. The ids come from dictionary keys, so
			// each appears once.
			foreach (var foundItemsTaxesAssociation in _itemsTaxesAssociations)
			{
				if (foundItemsTaxesAssociation.CompoundTaxIds.Count() == taxIdsForItem.Count()
					&& !foundItemsTaxesAssociation.CompoundTaxIds.Except(taxIdsForItem).Any())
				{
					foundItemsTaxesAssociation.Items.Add(item);
					return;
				}
			}
			// An item with no compound taxes still gets a group, holding an empty id list.
			var items = new TaxableItemCollection(_stateVersion);
			items.Add(item);
			_itemsTaxesAssociations.Add(new ItemsTaxesAssociation50_I_F { CompoundTaxIds = taxIdsForItem, Items = items });
		}

		/// <summary>
		/// Finds the ids of the compound taxes applied to the item.
		/// </summary>
		/// <param name="taxedItem">Taxed item to be inspected</param>
		/// <param name="taxesToApply">Dictionary of applied taxes</param>
		/// <returns>Collection of associated compound tax ids.</returns>
		private IEnumerable<int> FindCompoundTaxIdsForItem(ITaxedItem taxedItem, Dictionary<int, TaxableItemCollection> taxesToApply)
		{
			var foundTaxIds = new List<int>();
			foreach (var taxToApply in taxesToApply)
			{
				if (taxToApply.Value.TaxedItems.Contains(taxedItem))
				{
					var tax = _settings.Taxes[taxToApply.Key];
					if (tax.CompoundTax)
					{
                        foundTaxIds.Add(tax.Id);
					}
				}
			}
			return foundTaxIds;
		}


		public void Initialize(Dictionary<int, TaxableItemCollection> taxesToApply)
		{
			// An item found in several tax collections is processed once, deduplicated by GetId,
			// with the first occurrence kept.
			var itemsToProcess = taxesToApply.Values.SelectMany(i => i.TaxedItems)
				.GroupBy(
				x => x.GetId(),
				(i, x) => x.First());

			foreach (var taxedItem in itemsToProcess)
			{
				var associatedCompoundTaxIds = FindCompoundTaxIdsForItem(taxedItem, taxesToApply);
				AddItemToAssociatedTaxGroup(taxedItem, associatedCompoundTaxIds);
			}
		}
	}

	#region Helper Classes
	/// <summary>
	/// Used to contain all the items that have a specific set of associated compound taxids
	/// </summary>
	internal struct ItemsTaxesAssociation50_I_F
	{
		/// <summary>
		/// Compared as a set, so the order of the ids does not matter.
		/// </summary>
		public IEnumerable<int> CompoundTaxIds { get; set; }
		public TaxableItemCollection Items { get; set; }
	}
	#endregion
}
