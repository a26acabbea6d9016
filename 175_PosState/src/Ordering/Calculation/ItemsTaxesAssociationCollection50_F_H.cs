/*
 * Partitions taxed items into groups that share the same set of compound tax ids. Initialize takes
 * the map of tax id to taxed items, reduces it to one entry per item id, and looks up which
 * compound taxes each item falls under. It then either files the item into an existing group with
 * an equal id set or opens a new one. Each unique item ends up in exactly one group, and the
 * groups accumulate in ItemsTaxesAssociations.
 */
using System.Collections.Generic;
using System.Linq;

namespace Pos.State.Ordering.Calculation
{
    internal class ItemsTaxesAssociationCollection50_F_H
    {
        private readonly List<ItemsTaxesAssociation50_F_H> _itemsTaxesAssociations = new List<ItemsTaxesAssociation50_F_H>();

        private readonly Pos.Settings.ILocationSettings _settings;

        private readonly decimal _stateVersion;

        public List<ItemsTaxesAssociation50_F_H> ItemsTaxesAssociations
        {
            get
            {
                return this._itemsTaxesAssociations;
            }
        }

        public ItemsTaxesAssociationCollection50_F_H(Pos.Settings.ILocationSettings settings, decimal stateVersion)
        {
            this._settings = settings;
            this._stateVersion = stateVersion;
        }

        /// <summary>
        /// Two id sets match when their counts are equal and the stored set has no id missing from
        /// the item's set. For example, a group {1, 3} accepts an item with {3, 1}, while an item
        /// with {1} opens a new group. Items with no compound taxes all share one group whose id
        /// set is empty.
        /// </summary>
        private void AddItemToAssociatedTaxGroup(ITaxedItem item, IEnumerable<int> taxIdsForItem)
        {
            TaxableItemCollection taxableItemCollection;
            foreach (ItemsTaxesAssociation50_F_H itemsTaxesAssociation50FH in this._itemsTaxesAssociations)
            {
                if (itemsTaxesAssociation50FH.CompoundTaxIds.Count<int>() != taxIdsForItem.Count<int>() || itemsTaxesAssociation50FH.CompoundTaxIds.Except<int>(taxIdsForItem).Any<int>())
                {
                    continue;
                }
                itemsTaxesAssociation50FH.Items.Add(item);
                return;
            }
            // No existing group matched, so a new group is seeded with this item and keeps the
            // item's id list as its key.
            taxableItemCollection = new TaxableItemCollection(this._stateVersion);
            taxableItemCollection.Add(item);
            this._itemsTaxesAssociations.Add(new ItemsTaxesAssociation50_F_H()
            {
                CompoundTaxIds = taxIdsForItem,
                Items = taxableItemCollection
            });
        }

        /// <summary>
        /// Collects the keys of every tax whose item collection contains this item, keeping only
        /// those configured as compound. Ids appear in the order the dictionary enumerates them.
        /// </summary>
        private IEnumerable<int> FindCompoundTaxIdsForItem(ITaxedItem taxedItem, Dictionary<int, TaxableItemCollection> taxesToApply)
        {
            List<int> compoundTaxIds = new List<int>();
            foreach (KeyValuePair<int, TaxableItemCollection> keyValuePair in taxesToApply)
            {
                if (!keyValuePair.Value.TaxedItems.Contains(taxedItem))
                {
                    continue;
                }
                Tax tax = this._settings.Taxes[keyValuePair.Key];
                if (!tax.CompoundTax)
                {
                    continue;
                }
                compoundTaxIds.Add(tax.Id);
            }
            return compoundTaxIds;
        }

        /// <summary>
        /// Flattens the items of every tax collection and groups them by GetId, keeping the first
        /// occurrence. An item taxed by three taxes is therefore grouped only once.
        /// </summary>
        public void Initialize(Dictionary<int, TaxableItemCollection> taxesToApply)
        {
            foreach (ITaxedItem taxedItem in (from i in
                                                  (from i in (from i in taxesToApply.Values
                                                              select i.TaxedItems).SelectMany<IEnumerable<ITaxedItem>, ITaxedItem>((IEnumerable<ITaxedItem> i) => i)
                                                   group i by i.GetId()).Select<IGrouping<int, ITaxedItem>, ITaxedItem>((IGrouping<int, ITaxedItem> x) => x.First<ITaxedItem>())
                                              select i))
            {
                IEnumerable<int> compoundTaxIds = this.FindCompoundTaxIdsForItem(taxedItem, taxesToApply);
                this.AddItemToAssociatedTaxGroup(taxedItem, compoundTaxIds);
            }
        }
    }
}
