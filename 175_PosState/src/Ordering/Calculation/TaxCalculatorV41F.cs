/*
 * Computes taxes for an order's active items, their modifiers and its non-deleted surcharges.
 * Execute first clears existing taxes, and in price-only mode also restores original prices. It
 * then gathers, for each tax id, a TaxableItemCollection of the items and surcharges it applies
 * to, and applies each tax as a flat fee per item or as a percentage. The percentage is worked out
 * on the whole collection and rounded, then allocated back to the items. DetermineTaxesToApply
 * walks modifiers recursively, so they inherit their parent's taxes. It also sets the inclusive
 * and exclusive flags that Execute reads both before and after gathering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Collections.Generic;
using Pos.Settings;
using Pos.State.Exceptions;

namespace Pos.State.Ordering.Calculation
{
    [ApplicableStateVersion(StartingVersion = 32.05)]
    public class TaxCalculatorV41F : ITaxCalculator
    {
        /// <summary>
        /// These flags only ever change from false to true, so on the same instance they carry over
        /// from one Execute call to the next.
        /// </summary>
        private bool _hasExclusive;
        private bool _hasInclusive;

        private readonly Order _order;
        private readonly ILocationSettings _settings;
        private readonly decimal _stateVersion;


        public TaxCalculatorV41F(Order order, ILocationSettings settings, decimal stateVersion)
        {
            _order = order;
            _settings = settings;
            _stateVersion = stateVersion;
        }

        /// <summary>
        /// In price-only mode, inclusiveOnly is true, so only inclusive taxes are gathered.
        /// </summary>
        private void AppendOrderItemTaxes(IEnumerable<OrderItem> orderItems, bool inclusiveOnly, IDictionary<int, TaxableItemCollection> taxesToApply)
        {
            foreach (var orderItem in orderItems)
            {
                DetermineTaxesToApply(orderItem, orderItem.DestinationId, inclusiveOnly, null, null, taxesToApply);
            }
        }

        /// <summary>
        /// Surcharges take their taxes only from the surcharge setting's TaxIds, with no
        /// destination, revenue center or modifier rules, and each tax id is added once.
        /// </summary>
        private void AppendSurchargeTaxes(IEnumerable<OrderSurcharge> orderSurcharges, IDictionary<int, TaxableItemCollection> taxesToApply)
        {
            foreach (var orderSurcharge in orderSurcharges)
            {
                var surcharge = _settings.Surcharges.GetById(orderSurcharge.SurchargeId);

                var taxIds = new HashSet<int>(surcharge.TaxIds);
                foreach (var taxId in taxIds.Distinct())
                {
                    if (!taxesToApply.ContainsKey(taxId))
                    {
                        taxesToApply.Add(taxId, new TaxableItemCollection(_stateVersion));
                    }

                    taxesToApply[taxId].Add(orderSurcharge);
                }
            }
        }

        /// <summary>
        /// Every item in the collection gets the whole fee on its own; the fee is not shared out
        /// across the collection.
        /// </summary>
        private void ApplyFlatTax(Tax tax, TaxableItemCollection taxableItemCollection)
        {
            foreach (var orderItem in taxableItemCollection.TaxedItems)
            {
                var taxAmount = CalculateFlatTax(tax, orderItem.TaxableAmount);

                orderItem.AddTaxAmount(tax.Id, taxAmount, tax.Inclusive);
            }
        }

        /// <summary>
        /// An inclusive tax is computed and rounded item by item, because each price already holds
        /// its own tax. An exclusive tax is rounded once on the collection total and then
        /// allocated.
        /// </summary>
        private void ApplyPercentTax(Tax tax, TaxableItemCollection taxableItemCollection)
        {
            if (tax.Inclusive)
            {
                foreach (var taxedItem in taxableItemCollection.TaxedItems)
                {
                    ApplyPercentTaxInternal(tax, new TaxableItemCollection(_stateVersion, taxedItem));
                }
            }
            else
            {
                ApplyPercentTaxInternal(tax, taxableItemCollection);
            }
        }

        /// <summary>
        /// Example at 8%: taxRate is 0.08, so a taxable total of 100.00 gives 8.00. If the tax is
        /// inclusive this becomes 8.00 / 1.08 ≈ 7.407 before rounding by the tax's RoundingMethod.
        /// For a refund the amount is negated first. The rounded total, together with the unrounded
        /// per-item amounts from CalculatePercentTax, goes to MoneyHelper.Allocate, which writes
        /// each item's share through AddTaxAmount.
        /// </summary>
        private void ApplyPercentTaxInternal(Tax tax, TaxableItemCollection taxableItemCollection)
        {
            var taxRate = tax.Amount / 100.0M;

            var totalTaxedAmount = taxableItemCollection.TotalTaxableAmount * taxRate;
            if (_order.Refund)
            {
                // Use a negative tax amount for refunds.
                totalTaxedAmount = -totalTaxedAmount;
            }

            var isInclusive = tax.Inclusive;
            if (isInclusive)
            {
                // Calculate the included tax by removing the tax amount from the base.
                totalTaxedAmount = totalTaxedAmount / (1 + taxRate);
            }

            taxableItemCollection.TotalTaxedAmount = MoneyHelper.Round(totalTaxedAmount, tax.RoundingMethod);

            MoneyHelper.Allocate(taxableItemCollection.TaxedItems, taxableItemCollection.TotalTaxedAmount, item => CalculatePercentTax(item.TaxableAmount, taxRate, isInclusive), (item, amt) => item.AddTaxAmount(tax.Id, amt, isInclusive), true, item => item.TaxableAmount);
        }

        /// <summary>
        /// The fee is added to the price and that sum is rounded, then the price is taken off
        /// again, so the rounding acts on the item's resulting total. For example, with plain
        /// two-decimal rounding, 1.99 plus 0.14 gives 2.13, and the tax is 0.14.
        /// </summary>
        private decimal CalculateFlatTax(Tax tax, decimal itemPrice)
        {
            return MoneyHelper.Round(tax.Amount + itemPrice, tax.RoundingMethod) - itemPrice;
        }

        /// <summary>
        /// This is the per-item, unrounded form of the formula in ApplyPercentTaxInternal. For
        /// example, 10.00 at 0.08 gives 0.80, or 0.80 / 1.08 ≈ 0.7407 when the tax is inclusive.
        /// </summary>
        private decimal CalculatePercentTax(decimal taxableAmount, decimal taxRate, bool isInclusive)
        {
            // Use a negative tax amount for refunds.
            var taxAmount = _order.Refund ? -taxableAmount * taxRate : taxableAmount * taxRate;
            if (isInclusive)
            {
                // Calculate the included tax by removing the tax amount from the base.
                taxAmount = taxAmount / (1 + taxRate);
            }

            return taxAmount;
        }

        /// <summary>
        /// Tax ids come from four sources: the item's own TaxIds, its revenue center's taxes, taxes
        /// triggered because the item or one of its modifiers is in a tax's ModifierItemIds, and
        /// the parent's ids. An item id missing from the settings throws InvalidItemException.
        /// </summary>
        private void DetermineTaxesToApply(OrderItemBase orderItem, int destinationId, bool inclusiveOnly, IEnumerable<int> parentTaxIds, IEnumerable<int> parentTriggeredTaxIds, IDictionary<int, TaxableItemCollection> taxesToApply)
        {
            var item = _settings.Items.GetById(orderItem.ItemId);
            if (item == null)
            {
                throw new InvalidItemException();
            }

            var taxIds = new HashSet<int>(item.TaxIds);
            var triggeredTaxIds = new IdList();

            // If our item is assigned a Revenue Center, we will apply the Revenue Center's Taxes to it
            if (item.RevenueCenterId != 0)
            {
                var revenueCenter = _settings.RevenueCenters.GetById(item.RevenueCenterId);

                foreach (var taxId in revenueCenter.TaxIds)
                {
                    if (!taxIds.Contains(taxId))
                    {
                        taxIds.Add(taxId);
                    }
                }
            }

            // Only this triggered pass leaves out deleted taxes and, in inclusive-only mode,
            // exclusive ones. Ids from the item, the revenue center or the parent are looked up
            // whatever their state.
            foreach (var tax in _settings.Taxes.Values.Where(t => t.IsDeleted == false && (!inclusiveOnly || t.Inclusive)))
            {
                if (tax.ModifierItemIds.Contains(orderItem.ItemId)) // ModifierItemIds is Modifiers that exists in Taxes
                {
                    taxIds.Add(tax.Id);
                    triggeredTaxIds.Add(tax.Id);
                }

                foreach (var modifierId in tax.ModifierItemIds)
                {
                    if (orderItem.ContainsModifier(modifierId))
                    {
                        taxIds.Add(tax.Id);
                        triggeredTaxIds.Add(tax.Id);
                        break;
                    }
                }
            }

            // if parentTaxIds not empty then add them to resulting set of tax ids.
            // this way we will add taxIds defined for parent also to its modifiers.
            if (parentTaxIds != null)
            {
                taxIds.AddRange(parentTaxIds);
            }

            if (parentTriggeredTaxIds != null)
            {
                triggeredTaxIds.AddRange(parentTriggeredTaxIds);
            }

            // Loop through all taxes for the item
            foreach (var taxId in taxIds.Distinct())
            {
                var tax = _settings.Taxes.GetById(taxId);

                // A tax applies when it is not limited to destinations, when it lists this
                // destination, or when it was triggered, so triggered taxes ignore the destination
                // limit. The flags are set before the inclusiveOnly filter, which means an
                // inclusive-only pass can still set _hasExclusive.
                if (!tax.LimitDestinations || tax.DestinationIds.Contains(destinationId) || triggeredTaxIds.Contains(taxId))
                {
                    // Set to true if tax exclusive is defined.
                    if (tax.Inclusive)
                    {
                        _hasInclusive = true;
                    }
                    else
                    {
                        _hasExclusive = true;
                    }

                    if (!inclusiveOnly || tax.Inclusive)
                    {
                        if (!taxesToApply.ContainsKey(taxId))
                        {
                            taxesToApply.Add(taxId, new TaxableItemCollection(_stateVersion));
                        }

                        taxesToApply[taxId].Add(orderItem);
                    }
                }
            }

            // Loop through all modifiers for the item
            foreach (OrderItemModifier orderItemOption in orderItem.Modifiers)
            {
                DetermineTaxesToApply(orderItemOption, destinationId, inclusiveOnly, taxIds, triggeredTaxIds, taxesToApply);
            }
        }

        /// <summary>
        /// Taxes are cleared before the exemption check, so a tax-exempt order in a full run ends
        /// with no taxes at all.
        /// </summary>
        public void Execute(bool updatePricesOnly = false)
        {
            var orderItems = _order.Entries.GetItems(GetItemOptions.Active).ToList();

            // Update all item and sub-item taxes and prices.
            ResetTaxes(orderItems, updatePricesOnly);
            // Surcharge taxes are cleared on every surcharge, deleted ones included, but only
            // non-deleted surcharges are taxed again.
            ResetTaxes(_order.Surcharges);

            var orderSurcharges = _order.Surcharges.Where(i => !i.Deleted);

            // In price-only mode an exempt order goes on, so the inclusive tax can be taken out of
            // prices at the end.
            if (_order.TaxExempt && !updatePricesOnly)
            {
                return;
            }

            var taxesToApply = new Dictionary<int, TaxableItemCollection>();

            // In price-only mode, item taxes are gathered only while no earlier pass on this
            // instance has seen an exclusive tax. On the first call the flag is still false.
            if (!updatePricesOnly || !_hasExclusive) // _hasExclussive is set when determining taxes to apply.
            {
                // gathers all taxes to apply into the collection 'taxesToApply'
                AppendOrderItemTaxes(orderItems, updatePricesOnly, taxesToApply);
            }

            AppendSurchargeTaxes(orderSurcharges, taxesToApply);

            // Each tax is applied on its own; the order follows the dictionary's enumeration.
            foreach (var itemTax in taxesToApply)
            {
                var tax = _settings.Taxes[itemTax.Key];

                if (tax.Type == TaxType.FlatFee)
                {
                    ApplyFlatTax(tax, itemTax.Value);
                }
                else
                {
                    var taxableItemCollection = itemTax.Value;
                    ApplyPercentTax(tax, taxableItemCollection);
                }
            }

            // set the Price of the order to be the gross price and clears the Taxes added to the Order.
            if (_order.TaxExempt && _hasInclusive && !_hasExclusive)
            {
                foreach (var orderItem in orderItems)
                {
                    if (orderItem.Taxes != null && orderItem.Taxes.Any())
                    {
                        orderItem.Price = orderItem.OriginalPrice - orderItem.Taxes.Sum(i => i.Amount);
                        orderItem.Taxes.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Walks the modifier tree recursively and resets every level in the same way.
        /// </summary>
        private void ResetTaxes(IEnumerable<OrderItemBase> orderItems, bool resetPrice)
        {
            foreach (var orderItem in orderItems)
            {
                orderItem.Taxes.Clear();

                if (resetPrice)
                {
                    orderItem.Price = orderItem.OriginalPrice;
                }

                ResetTaxes(orderItem.Modifiers, resetPrice);
            }
        }

        private void ResetTaxes(IEnumerable<OrderSurcharge> orderSurcharges)
        {
            foreach (var orderSurcharge in orderSurcharges)
            {
                orderSurcharge.Taxes.Clear();
            }
        }
    }
}
