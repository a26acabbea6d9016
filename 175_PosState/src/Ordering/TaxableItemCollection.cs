/*
 * Gathers order items and surcharges into one list of ITaxedItem wrappers so taxes can be computed
 * over them together. The collection's state version is handed to each order-item wrapper, which
 * uses it to ask the item for its taxable price. Wrappers write tax amounts straight into the
 * wrapped object's Taxes list and remember which tax ids were compound, so compound totals can be
 * summed back from that list. TotalTaxedAmount is only a settable slot and is never computed here.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.State.Ordering
{
    public class TaxableItemCollection
    {
        private readonly decimal _stateVersion;

        public TaxableItemCollection(decimal stateVersion, ITaxedItem taxedItem) : this(stateVersion)
        {
            Add(taxedItem);
        }

        public TaxableItemCollection(decimal stateVersion)
        {
            _stateVersion = stateVersion;
            TaxedItems = new List<ITaxedItem>();
        }

        public IList<ITaxedItem> TaxedItems { get; }

        /// <summary>
        /// The total is recomputed from the wrapped objects on every read, so it reflects later
        /// price changes.
        /// </summary>
        public decimal TotalTaxableAmount => TaxedItems.Sum(item => item.TaxableAmount);

        public decimal TotalTaxedAmount { get; set; }

        public void Add(ITaxedItem taxedItem)
        {
            TaxedItems.Add(taxedItem);
        }

        public void Add(OrderSurcharge orderSurcharge)
        {
            var taxedSurcharge = new TaxedSurcharge(orderSurcharge);

            TaxedItems.Add(taxedSurcharge);
        }

        public void Add(OrderItemBase orderItem)
        {
            // Each Add creates a new wrapper, so adding the same item twice produces two entries.
            var taxedOrderItem = new TaxedOrderItem(orderItem, _stateVersion);

            TaxedItems.Add(taxedOrderItem);
        }

        public void Remove(OrderItemBase orderItem)
        {
            var taxedOrderItem = new TaxedOrderItem(orderItem, _stateVersion);

            // Removal matches by id alone, using a fresh wrapper only to obtain the id, and
            // removes the first entry with that id even if it wraps a surcharge. When nothing
            // matches, FirstOrDefault yields null and List.Remove(null) returns false, leaving the
            // list unchanged.
            TaxedItems.Remove(TaxedItems.FirstOrDefault(i => i.GetId() == taxedOrderItem.GetId()));
        }
    }

    internal class TaxedOrderItem : ITaxedItem, IEquatable<ITaxedItem>, IEquatable<TaxedOrderItem>
    {
        private readonly OrderItemBase _orderItem;
        private readonly decimal _stateVersion;

        /// <summary>
        /// Holds the tax ids recorded as compound, which GetTotalCompoundTaxAmount uses to filter
        /// the item's taxes.
        /// </summary>
        private List<int> _compoundTaxIds = new List<int>();

        public List<int> CompoundTaxIds => _compoundTaxIds;

        public decimal TaxableAmount => _orderItem.GetTaxablePrice(_stateVersion);

        public TaxedOrderItem(OrderItemBase orderItem, decimal stateVersion)
        {
            _orderItem = orderItem;
            _stateVersion = stateVersion;
        }

        public void AddCompoundExclusiveTaxAmount(int taxId, decimal amount, bool isInclusive)
        {
            // The id is marked compound before the amount is added, and the amount is then stored
            // like any other tax.
            _compoundTaxIds.Add(taxId);
            AddTaxAmount(taxId, amount, isInclusive);
        }

        public void AddTaxAmount(int taxId, decimal amount, bool isInclusive)
        {
            // Each new tax id is one more than the current tax count; for example, two existing
            // taxes give id 3.
            var orderItemTax = new OrderItemTax(_orderItem.Taxes.Count + 1, taxId, amount, isInclusive);
            _orderItem.Taxes.Add(orderItemTax);
        }

        public bool Equals(ITaxedItem taxedItem)
        {
            var other = taxedItem as TaxedOrderItem;
            // Two wrappers are equal as ITaxedItem only when both wrap order items that are equal
            // under ObjectBaseInt32.Equals, so a surcharge wrapper never matches.
            return other != null && ((ObjectBaseInt32)other._orderItem).Equals(_orderItem);
        }

        public bool Equals(TaxedOrderItem taxedOrderItem)
        {
            // The typed comparison also requires the same number of compound ids, each present in
            // this wrapper. For example, {1, 2} and {2, 1} compare equal.
            return Equals((ITaxedItem) taxedOrderItem) &&
                   taxedOrderItem.CompoundTaxIds.Count() == _compoundTaxIds.Count() &&
                   !taxedOrderItem.CompoundTaxIds.Except(_compoundTaxIds).Any();
        }

        public int GetId()
        {
            return _orderItem.Id;
        }

        public decimal GetTotalCompoundTaxAmount()
        {
            // This sums every tax whose TaxId is in the compound list, counting each tax entry
            // once; with no compound ids the result is 0.
            return _orderItem.Taxes.Where(i => _compoundTaxIds.Contains(i.TaxId)).Sum(i => i.Amount);
        }
    }

    internal class TaxedSurcharge : ITaxedItem, IEquatable<ITaxedItem>, IEquatable<TaxedSurcharge>
    {
        private readonly OrderSurcharge _orderSurcharge;

        private List<int> _compoundTaxIds = new List<int>();

        public List<int> CompoundTaxIds => _compoundTaxIds;

        public decimal TaxableAmount => _orderSurcharge.Amount;

        public TaxedSurcharge(OrderSurcharge orderSurcharge)
        {
            _orderSurcharge = orderSurcharge;
        }

        public void AddCompoundExclusiveTaxAmount(int taxId, decimal amount, bool isInclusive)
        {
            _compoundTaxIds.Add(taxId);
            AddTaxAmount(taxId, amount, isInclusive);
        }

        public void AddTaxAmount(int taxId, decimal amount, bool isInclusive)
        {
            // Surcharge taxes store no inclusive flag, and the id follows the same count-plus-one
            // rule used for order items.
            var orderSurchargeTax = new OrderSurchargeTax(_orderSurcharge.Taxes.Count + 1, taxId, amount);
            _orderSurcharge.Taxes.Add(orderSurchargeTax);
        }

        public bool Equals(ITaxedItem taxedItem)
        {
            var other = taxedItem as TaxedSurcharge;
            return other != null && other._orderSurcharge.Equals(_orderSurcharge);
        }

        public bool Equals(TaxedSurcharge taxedSurcharge)
        {
            return Equals((ITaxedItem) taxedSurcharge) &&
                   taxedSurcharge.CompoundTaxIds.Count() == _compoundTaxIds.Count() &&
                   !taxedSurcharge.CompoundTaxIds.Except(_compoundTaxIds).Any();
        }

        public int GetId()
        {
            return _orderSurcharge.Id;
        }

        public decimal GetTotalCompoundTaxAmount()
        {
            return _orderSurcharge.Taxes.Where(i => _compoundTaxIds.Contains(i.TaxId)).Sum(i => i.Amount);
        }
    }
}
