/*
 * Groups taxed items by the exact set of compound tax ids that apply to them, so each group can
 * later have its compound taxes worked out together. Initialize takes every item from all the
 * per-tax collections, keeps one item per id, asks FindCompoundTaxIdsForItem for that item's
 * compound tax ids, and hands it to AddItemToAssoiatedTaxGroup. That method puts the item into the
 * first group with the same id set, or starts a new group. Items with no compound tax end up
 * together in a group whose id set is empty.
 */
using System.Collections.Generic;
using System.Linq;
using Syrator.Collections.Generic;
using Pos.Settings;

namespace Pos.State.Ordering.Calculation
{
    internal class ItemsTaxesAssociationCollection41_D_H
    {
        private readonly ILocationSettings _settings;
        /// <summary>
        /// Passed to every TaxableItemCollection this class creates for a new group.
        /// </summary>
        private readonly decimal _stateVersion;
        public List<ItemsTaxesAssociation41_D_H> ItemsTaxesAssociations => _itemsTaxesAssociations;

        private List<ItemsTaxesAssociation41_D_H> _itemsTaxesAssociations = new List<ItemsTaxesAssociation41_D_H>();

        public ItemsTaxesAssociationCollection41_D_H(ILocationSettings settings, decimal stateVersion)
        {
            _settings = settings;
            _stateVersion = stateVersion;
        }

        /// <summary>
        /// A group matches when it has the same number of ids and each of its ids is in the item's
        /// list, for example group {3, 5} takes an item with {5, 3} but not one with {3}. This acts
        /// as set equality only while the lists hold no duplicates; the lists built by
        /// FindCompoundTaxIdsForItem have none, because dictionary keys are unique.
        /// </summary>
        private void AddItemToAssoiatedTaxGroup(ITaxedItem item, IEnumerable<int> taxIdsForItem)
        {
            foreach (var itemsTaxesAssociation in _itemsTaxesAssociations)
            {
                if (itemsTaxesAssociation.CompoundTaxIds.Count() == taxIdsForItem.Count()
                    && !(from taxId in itemsTaxesAssociation.CompoundTaxIds
                         where !taxIdsForItem.Contains(taxId)
                         select taxId
                         ).Any())
                {
                    itemsTaxesAssociation.Items.Add(item);
                    return;
                }
            }
            var itemCollection = new TaxableItemCollection(_stateVersion);
            itemCollection.Add(item);
            _itemsTaxesAssociations.Add(new ItemsTaxesAssociation41_D_H() { CompoundTaxIds = taxIdsForItem, Items = itemCollection });
        }

        /// <summary>
        /// Looks at every tax whose collection holds this item and keeps the id only when the
        /// settings mark that tax as compound, so an item with only simple taxes gets an empty
        /// list.
        /// </summary>
        private IEnumerable<int> FindCompoundTaxIdsForItem(ITaxedItem taxeItem, Dictionary<int, TaxableItemCollection> taxesToApply)
        {
            var result = new List<int>();
            foreach (var taxForItem in taxesToApply)
            {
                if (taxForItem.Value.TaxedItems.Contains(taxeItem))
                {
                    var currentTax = _settings.Taxes[taxForItem.Key];
                    if (currentTax.CompoundTax)
                    {
                        result.Add(currentTax.Id);
                    }
                }
            }
            return result;
        }

        public void Initialize(Dictionary<int, TaxableItemCollection> taxesToApply)
        {
            // One item can sit in several tax collections, so grouping by GetId keeps only the
            // first occurrence and each item lands in exactly one group.
            var allDistinctTaxedItems = (from itemTax in taxesToApply
                                         from taxedItem in itemTax.Value.TaxedItems
                                         select taxedItem).GroupBy(x => x.GetId()).Select(x => x.First()); //need to have unique by id

            foreach (var taxedItem in allDistinctTaxedItems)
            {
                var taxIdsForItem = FindCompoundTaxIdsForItem(taxedItem, taxesToApply);
                AddItemToAssoiatedTaxGroup(taxedItem, taxIdsForItem);
            }
        }
    }

    /// <summary>
    /// Pairs a set of compound tax ids with the items that carry exactly that set.
    /// </summary>
    internal struct ItemsTaxesAssociation41_D_H
    {
        public IEnumerable<int> CompoundTaxIds { get; set; }

        public TaxableItemCollection Items { get; set; }
    }
}
