/*
 * Recomputes every tax on an order in place. Execute clears old taxes, maps each applicable tax id
 * to the items and surcharges it covers, and hands each group to a calculator from the injected
 * factory. DetermineTaxesToApply walks each item and, recursively, its modifiers. It merges item,
 * revenue-center, modifier-triggered and inherited parent taxes, then filters by destination. The
 * _hasInclusive and _hasExclusive flags are set during that walk and read by Execute. They are
 * never cleared, so they carry over between Execute calls on one instance.
 */
using System.Linq;
using System.Collections.Generic;
using Syrator.Collections.Generic;
using Pos.Settings;
using Pos.State.Exceptions;
using static Pos.SettingsObjectBaseExtensions;

namespace Pos.State.Ordering.Calculation {
    [ApplicableStateVersion(StartingVersion = 32.08)]
    public class TaxCalculatorV41I : ITaxCalculator {
        private bool _hasExclusive;
        private bool _hasInclusive;
        private readonly Order _order;
        private readonly ILocationSettings _settings;
        private readonly decimal _stateVersion;
        private readonly ITaxAmountCalculatorFactory _taxAmountCalculatorFactory;

        public TaxCalculatorV41I(Order order, ILocationSettings settings, decimal stateVersion, ITaxAmountCalculatorFactory taxAmountCalculatorFactory) {
            _order = order;
            _settings = settings;
            _stateVersion = stateVersion;
            _taxAmountCalculatorFactory = taxAmountCalculatorFactory;
        }

        private void AppendOrderItemTaxes(IEnumerable<OrderItem> orderItems, bool inclusiveOnly, IDictionary<int, TaxableItemCollection> taxesToApply) {
            foreach (var orderItem in orderItems) {
                DetermineTaxesToApply(orderItem, orderItem.DestinationId, inclusiveOnly, null, null, taxesToApply);
            }
        }

        /// <summary>
        /// Surcharges take every tax their configured surcharge lists. No destination or
        /// inclusive-only filter applies to them, so they are added even in price-update mode.
        /// </summary>
        private void AppendSurchargeTaxes(IEnumerable<OrderSurcharge> orderSurcharges, IDictionary<int, TaxableItemCollection> taxesToApply) {
            foreach (var orderSurcharge in orderSurcharges) {
                var surcharge = _settings.Surcharges.GetById(orderSurcharge.SurchargeId);

                var taxIds = new HashSet<int>(surcharge.TaxIds).Distinct();
                foreach (var taxId in taxIds) {
                    if (!taxesToApply.ContainsKey(taxId)) {
                        taxesToApply.Add(taxId, new TaxableItemCollection(_stateVersion));
                    }
                    taxesToApply[taxId].Add(orderSurcharge);
                }
            }
        }

        /// <summary>
        /// parentTaxIds and parentTriggeredTaxIds are null for top-level items. For a modifier they
        /// carry the parent's full sets, so the modifier is taxed by everything its parent was, on
        /// the parent's destination.
        /// </summary>
        private void DetermineTaxesToApply(OrderItemBase orderItem, int destinationId, bool inclusiveOnly, IEnumerable<int> parentTaxIds, IEnumerable<int> parentTriggeredTaxIds, IDictionary<int, TaxableItemCollection> taxesToApply) {
            var item = _settings.Items.GetById(orderItem.ItemId);

            if (item is null) {
                throw new InvalidItemException();
            }

            var taxIds = new HashSet<int>(item.TaxIds);
            var triggeredTaxIds = new IdList();

            if (item.RevenueCenterId != 0) {
                var revenueCenter = _settings.RevenueCenters.GetById(item.RevenueCenterId);
                foreach (var taxId in revenueCenter.TaxIds) {
                    
                    if (!taxIds.Contains(taxId)) {
                        taxIds.Add(taxId);
                    }
                }
            }


            // A tax is triggered when its ModifierItemIds include this item's id or any modifier
            // the item contains. A triggered tax is added even when the item does not list it. In
            // inclusive-only mode, only inclusive taxes can trigger.
            var itemAllowedTaxes = _settings.Taxes.Values.Where(t => !t.IsDeleted && (!inclusiveOnly || t.Inclusive));
            foreach (var modifierItemIdForTax in itemAllowedTaxes) {
                if (modifierItemIdForTax.ModifierItemIds.Contains(orderItem.ItemId)) {
                    taxIds.Add(modifierItemIdForTax.Id);
                    triggeredTaxIds.Add(modifierItemIdForTax.Id);
                }
                foreach (var modifierId in modifierItemIdForTax.ModifierItemIds) {
                    if (orderItem.ContainsModifier(modifierId)) {
                        taxIds.Add(modifierItemIdForTax.Id);
                        triggeredTaxIds.Add(modifierItemIdForTax.Id);
                        break;
                    }
                }
            }

            if (parentTaxIds != null) {
                taxIds.AddRange(parentTaxIds);
            }

            if (parentTriggeredTaxIds != null) {
                triggeredTaxIds.AddRange(parentTriggeredTaxIds);
            }

            var taxIdsToApply = taxIds.Distinct();

            foreach (var taxId in taxIdsToApply) {
                var tax = _settings.Taxes.GetById(taxId);

                // Example: a tax limited to DestinationIds {2} skips an item with destination 1,
                // unless a trigger added that tax.
                if (tax.LimitDestinations && !tax.DestinationIds.Contains(destinationId) && !triggeredTaxIds.Contains(taxId)) {
                    continue;
                }

                // The flags are set before the inclusive-only filter, so an exclusive tax still
                // marks _hasExclusive in price-update mode.
                if (tax.Inclusive) {
                    _hasInclusive = true;
                } else {
                    _hasExclusive = true;
                }

                if (inclusiveOnly && !tax.Inclusive) {
                    continue;
                }

                if (!taxesToApply.ContainsKey(taxId)) {
                    taxesToApply.Add(taxId, new TaxableItemCollection(_stateVersion));
                }
                taxesToApply[taxId].Add(orderItem);
            }

            foreach (var modifier in orderItem.Modifiers) {
                DetermineTaxesToApply(modifier, destinationId, inclusiveOnly, taxIds, triggeredTaxIds, taxesToApply);
            }
        }

        public void Execute(bool updatePricesOnly = false) {
            var activeOrderItems = _order.Entries.GetItems(GetItemOptions.Active).ToList();

            ResetTaxes(activeOrderItems, updatePricesOnly);
            ResetTaxes(_order.Surcharges);

            var activeOrderSurcharges = _order.Surcharges.Where(i => !i.Deleted);

            // A tax-exempt order stops here with its taxes cleared. In price-update mode it
            // continues, so the final block can take inclusive taxes out of prices.
            if (_order.TaxExempt && !updatePricesOnly) {
                return;
            }

            var taxesToApply = new Dictionary<int, TaxableItemCollection>();
            if (!updatePricesOnly || !_hasExclusive) {
                AppendOrderItemTaxes(activeOrderItems, updatePricesOnly, taxesToApply);
            }
            AppendSurchargeTaxes(activeOrderSurcharges, taxesToApply);

            foreach (var mapping in taxesToApply) {
                var tax = _settings.Taxes[mapping.Key];

                if (tax.ExemptionEnabled) {
                    var itemGroup = _settings.ItemGroups.GetById(tax.ExemptionItemGroupId);
                    // The tax is skipped when net sales fall below the threshold and every active
                    // item is in the exemption group. Example: GrossSales 5.50 minus Tax 0.50
                    // gives 5.00, which is below an ExemptionOrderAmount of 6.00. An empty item
                    // list satisfies All.
                    var orderIsNotQualified = _order.GrossSales - _order.Tax < tax.ExemptionOrderAmount;
                    var orderContainsItemGroup = itemGroup != null && activeOrderItems.All(i => itemGroup.ItemIds.Contains(i.ItemId));
                    if (orderIsNotQualified && orderContainsItemGroup) { 
                        continue;
                    }
                }

                // No state version is passed, so the factory uses its default of 0 and its
                // pre-43.0070 rule.
                var taxAmountCalculator = _taxAmountCalculatorFactory.CreateTaxAmountCalculator(tax, _settings.Options.Location);

                if (tax.Inclusive) {
                    foreach (var item in mapping.Value.TaxedItems) {
                        taxAmountCalculator.Calculate(tax, _order.Refund, new TaxableItemCollection(_stateVersion, item));
                    }
                } else {
                    taxAmountCalculator.Calculate(tax, _order.Refund, mapping.Value);
                }
            }   

            // Only tax-exempt orders in price-update mode reach here. If they have only inclusive
            // taxes, each top-level item's tax is removed from its price. Example: OriginalPrice
            // 10.00 with 0.91 tax becomes 9.09, and its tax lines are dropped.
            if (_order.TaxExempt && _hasInclusive && !_hasExclusive) {
                foreach (var item in activeOrderItems) {
                    if (item.Taxes != null && item.Taxes.Any()) {
                        item.Price = item.OriginalPrice - item.Taxes.Sum(i => i.Amount);
                        item.Taxes.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Clears taxes on each item and, recursively, on its modifiers. Prices return to
        /// OriginalPrice only in price-update mode.
        /// </summary>
        private void ResetTaxes(IEnumerable<OrderItemBase> orderItems, bool resetPrice) {
            foreach (var item in orderItems) {
                item.Taxes.Clear();

                if (resetPrice) {
                    item.Price = item.OriginalPrice;
                }

                ResetTaxes(item.Modifiers, resetPrice);
            }
        }

        private void ResetTaxes(IEnumerable<OrderSurcharge> orderSurcharges) {
            foreach (var item in orderSurcharges) {
                item.Taxes.Clear();
            }
        }
    }
}
