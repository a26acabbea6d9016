/*
 * Computes order taxes through the same gathering pipeline as TaxCalculatorV41F, but tax amounts
 * come from calculators made by the injected ITaxAmountCalculatorFactory. The state version turns
 * on further rules: skipping taxes with a zero taxable amount, and dropping zero-priced modifiers
 * from flat taxes. Modifiers with a negative price are also dropped from taxes they did not
 * inherit. Simple taxes may be skipped through an order-amount and item-group exemption. Compound
 * taxes are only flagged during the main loop; afterwards items are grouped by their compound tax
 * ids and each group goes to CompoundTaxAmountCalculator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Collections.Generic;
using Pos.Settings;
using Pos.State.Exceptions;

namespace Pos.State.Ordering.Calculation
{
    [ApplicableStateVersion(StartingVersion = 35.008)]
    public class TaxCalculatorV41_D_H : ITaxCalculator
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
        private readonly ITaxAmountCalculatorFactory _taxAmountCalculatorFactory;

        /// <summary>
        /// The four-parameter signature is the second one the factory looks for when it builds
        /// calculators.
        /// </summary>
        public TaxCalculatorV41_D_H(Order order, ILocationSettings settings, decimal stateVersion, ITaxAmountCalculatorFactory taxAmountCalculatorFactory)
        {
            _order = order;
            _settings = settings;
            _stateVersion = stateVersion;
            _taxAmountCalculatorFactory = taxAmountCalculatorFactory;
        }

        private void AppendOrderItemTaxes(IEnumerable<OrderItem> orderItems, bool inclusiveOnly, IDictionary<int, TaxableItemCollection> taxesToApply)
        {
            foreach (var orderItem in orderItems)
            {
                DetermineTaxesToApply(orderItem, orderItem.DestinationId, inclusiveOnly, null, null, taxesToApply);
            }
        }

        /// <summary>
        /// Surcharges take their taxes only from the surcharge setting's TaxIds, with each id added
        /// once and no destination or modifier rules.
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
        /// Collects tax ids from the item, its revenue center, triggered modifier taxes and the
        /// parent, then applies the destination test, exactly as in V41F. It then removes some
        /// modifiers again from the collections they were just added to. Unknown item ids throw
        /// InvalidItemException.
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
            // exclusive ones.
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

                // Triggered taxes pass the test even when the tax is limited to other
                // destinations. The flags are set before the inclusiveOnly filter.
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

                        // Only modifiers are affected, because a top-level item has no
                        // parentTaxIds. For example, with a parent taxed by {1}, a modifier priced
                        // -1.00 that has its own tax 2 stays in tax 1 but is removed from tax 2.
                        // The dictionary entry created above stays in place even if it is now
                        // empty.
                        if (parentTaxIds != null && !parentTaxIds.Contains(taxId) && orderItem.PriceWithModifiers < 0M)
                        {
                            taxesToApply[taxId].Remove(orderItem);
                        }

                        // This will prevent double-flat-taxes on Modifiers, allowing flat tax to stay on Item or Modifier, but not counting it twice
                        // ex: Item = $1.99 with flat tax of $0.14, Modifier is $0.00 in price and the tax will not be included in this example.
                        if (_stateVersion >= 41.001M
                            && tax.Type == TaxType.FlatFee
                            && orderItem is OrderItemModifier
                            && orderItem.Price == 0)
                        {
                            taxesToApply[taxId].Remove(orderItem);
                        }
                    }
                }
            }

            // Loop through all modifiers for the item
            foreach (OrderItemModifier orderItemOption in orderItem.Modifiers)
            {
                DetermineTaxesToApply(orderItemOption, destinationId, inclusiveOnly, taxIds, triggeredTaxIds, taxesToApply);
            }
        }

        public void Execute(bool updatePricesOnly = false)
        {
            var orderItems = _order.Entries.GetItems(GetItemOptions.Active).ToList();

            // Update all item and sub-item taxes and prices.
            ResetTaxes(orderItems, updatePricesOnly);
            ResetTaxes(_order.Surcharges);

            // Surcharge taxes are cleared on every surcharge, but only non-deleted ones are taxed
            // again.
            var orderSurcharges = _order.Surcharges.Where(i => !i.Deleted);

            if (_order.TaxExempt && !updatePricesOnly)
            {
                return;
            }

            var taxesToApply = new Dictionary<int, TaxableItemCollection>();

            // In price-only mode, item taxes are gathered only while no earlier pass on this
            // instance has seen an exclusive tax.
            if (!updatePricesOnly || !_hasExclusive) // _hasExclussive is set when determining taxes to apply.
            {
                // gathers all taxes to apply into the collection 'taxesToApply'
                AppendOrderItemTaxes(orderItems, updatePricesOnly, taxesToApply);
            }

            AppendSurchargeTaxes(orderSurcharges, taxesToApply);

            // Compound taxes are only flagged in this loop and computed after it, once every
            // simple tax in the dictionary has been through the calculators.
            var hasPossibleCompoundTaxes = false;
            foreach (var itemTax in taxesToApply)
            {
                var tax = _settings.Taxes[itemTax.Key];
                // From 41.002, a tax with a zero taxable amount is skipped unless it is a flat
                // fee. Below that, zero amounts are skipped, flat fees included, only in [35.031,
                // 36.001), [36.016, 37.0) and from 37.001. So 36.010 still processes a zero
                // collection and 36.020 skips it. A skipped compound tax does not set the flag,
                // but its id is still in the dictionary used for grouping later.
                if (_stateVersion >= 41.002M)
                {
                    if (itemTax.Value.TotalTaxableAmount == 0M && tax.Type != TaxType.FlatFee) continue;
                }
                else if ((_stateVersion >= 35.031M && _stateVersion < 36.001M || _stateVersion >= 36.016M && _stateVersion < 37.0M || _stateVersion >= 37.001M) && itemTax.Value.TotalTaxableAmount == 0M) // skip 0-dollar taxes
                {
                    continue;    
                }
               

                if (tax.CompoundTax)
                {
                    hasPossibleCompoundTaxes = true;
                }
                else
                {
                    // The tax is skipped when GrossSales minus Tax is below ExemptionOrderAmount,
                    // the item group exists, and any active top-level item belongs to it. For
                    // example, with a 5.00 limit, an order at 4.00 holding a group item gets no
                    // such tax. Compound taxes never reach this check.
                    if (tax.ExemptionEnabled)
                    {
                        var itemGroup = _settings.ItemGroups.GetById(tax.ExemptionItemGroupId);

                        if (_order.GrossSales - _order.Tax < tax.ExemptionOrderAmount && itemGroup != null && orderItems.Any(i => itemGroup.ItemIds.Contains(i.ItemId)))
                            // if the order amount is below the exemption amount and the order holds an item of the item group, skip this tax.
                        {
                            continue;
                        }
                    }

                    // calculates the tax amount to apply to the order item
                    var taxAmountCalculator = _taxAmountCalculatorFactory.CreateTaxAmountCalculator(tax, _settings.Options.Location, 0.0m);
                    // As in V41F, an inclusive tax is calculated separately for each item in a
                    // single-item collection, while an exclusive tax is calculated once on the
                    // whole collection.
                    if (tax.Inclusive)
                    {
                        foreach (var taxedItem in itemTax.Value.TaxedItems)
                        {
                            taxAmountCalculator.Calculate(tax, _order.Refund, new TaxableItemCollection(_stateVersion, taxedItem));
                        }
                    }
                    else
                    {
                        taxAmountCalculator.Calculate(tax, _order.Refund, itemTax.Value);
                    }
                }
            }

            #region compound taxes calculation
            // Initialize puts every taxed item into a group keyed by its compound tax ids. Items
            // with no compound tax form a group with an empty id set, which the check below skips.
            // One calculator instance is used for all groups.
            if (hasPossibleCompoundTaxes)
            {
                var allTaxItemsAssociations = new ItemsTaxesAssociationCollection42L(_settings, _stateVersion);
                allTaxItemsAssociations.Initialize(taxesToApply);

                var initialCopmoundTaxAmountCalculator = new CompoundTaxAmountCalculator();
                foreach (var itemsTaxesAssociation in allTaxItemsAssociations.ItemsTaxesAssociations)
                {
                    var taxesForCompoundTaxCalculation = itemsTaxesAssociation.CompoundTaxIds.Select(i => _settings.Taxes[i]).ToList();
                    if (!taxesForCompoundTaxCalculation.Any())
                    {
                        continue;
                    }

                    initialCopmoundTaxAmountCalculator.Calculate(taxesForCompoundTaxCalculation, _order.Refund, itemsTaxesAssociation.Items);
                }
            }

            #endregion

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
        /// Walks the modifier tree recursively, clearing taxes at every level and restoring
        /// original prices when asked.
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
