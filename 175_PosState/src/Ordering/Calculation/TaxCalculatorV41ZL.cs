/*
 * Recomputes all taxes on an order in place, using the same steps as TaxCalculatorV41I. It clears
 * old taxes, groups applicable items and surcharges by tax id, and calculates each group with a
 * calculator from the injected factory. Its exemption check differs: a tax is skipped when any
 * active item, not every one, belongs to the exemption item group. It also exposes a
 * StartingStateVersion of 32.42.
 */
using System.Linq;
using System.Collections.Generic;
using Syrator.Collections.Generic;
using Pos.Settings;
using Pos.State.Exceptions;
using static Pos.SettingsObjectBaseExtensions;

namespace Pos.State.Ordering.Calculation {
    [ApplicableStateVersion(StartingVersion = 32.42, EndingVersion = 33.0)]
    public class TaxCalculatorV41ZL : ITaxCalculator {
        private bool _hasExclusive;
        private bool _hasInclusive;
        private readonly Order _order;
        private readonly ILocationSettings _settings;
        private readonly decimal _stateVersion;
        private readonly ITaxAmountCalculatorFactory _taxAmountCalculatorFactory;

        public TaxCalculatorV41ZL(Order order, ILocationSettings settings, decimal stateVersion, ITaxAmountCalculatorFactory taxAmountCalculatorFactory) {
            _order = order;
            _settings = settings;
            _stateVersion = stateVersion;
            _taxAmountCalculatorFactory = taxAmountCalculatorFactory;
        }

        public decimal StartingStateVersion { get; } = 32.42M;

        public decimal EndingStateVersion { get; }

        /// <summary>
        /// Each top-level item starts the recursive walk with no inherited taxes and with its own
        /// DestinationId, which its modifiers keep.
        /// </summary>
        private void AppendOrderItemTaxes(IEnumerable<OrderItem> orderItems, bool inclusiveOnly, IDictionary<int, TaxableItemCollection> taxesToApply) {
            foreach (var orderItem in orderItems) {
                DetermineTaxesToApply(orderItem, orderItem.DestinationId, inclusiveOnly, null, null, taxesToApply);
            }
        }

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
        /// Adds orderItem to the collection of each tax that applies to it, then recurses into its
        /// modifiers. taxesToApply is shared and filled across the whole walk.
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


            // Scans every non-deleted tax for triggers, and only inclusive ones in inclusive-only
            // mode. A tax whose ModifierItemIds include this item's id, or any modifier reported
            // by ContainsModifier, is added and marked as triggered.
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

            // Because the parent's sets are inherited, a modifier is taxed by everything its
            // parent was, and a parent's trigger also lifts the destination limit for the
            // modifier.
            if (parentTaxIds != null) {
                taxIds.AddRange(parentTaxIds);
            }

            if (parentTriggeredTaxIds != null) {
                triggeredTaxIds.AddRange(parentTriggeredTaxIds);
            }

            var taxIdsToApply = taxIds.Distinct();

            foreach (var taxId in taxIdsToApply) {
                var tax = _settings.Taxes.GetById(taxId);

                // Example: a tax with DestinationIds {3} skips an item with destination 5, unless
                // the tax was triggered for it.
                if (tax.LimitDestinations && 
                    !tax.DestinationIds.Contains(destinationId) && 
                    !triggeredTaxIds.Contains(taxId)) {
                    continue;
                }

                if (tax.Inclusive) {
                    _hasInclusive = true;
                } else {
                    _hasExclusive = true;
                }

                // The flags above are already set, so in inclusive-only mode an exclusive tax
                // still counts toward _hasExclusive even though it is not applied.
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
            // Every surcharge has its taxes cleared, deleted ones included, but only non-deleted
            // surcharges are taxed again below.
            ResetTaxes(_order.Surcharges);

            var activeOrderSurcharges = _order.Surcharges.Where(i => !i.Deleted);
            
            if (_order.TaxExempt && !updatePricesOnly) {
                return;
            }

            var taxesToApply = new Dictionary<int, TaxableItemCollection>();
            // _hasExclusive is set only during the item walk and never reset, so this test sees
            // the result of earlier Execute calls on this instance. On a first call it is false.
            if (!updatePricesOnly || !_hasExclusive) {
                AppendOrderItemTaxes(activeOrderItems, updatePricesOnly, taxesToApply);
            }
            AppendSurchargeTaxes(activeOrderSurcharges, taxesToApply);

            foreach (var mapping in taxesToApply) {
                var tax = _settings.Taxes[mapping.Key];

                if (tax.ExemptionEnabled) {
                    var itemGroup = _settings.ItemGroups.GetById(tax.ExemptionItemGroupId);
                    var orderIsNotQualified = _order.GrossSales - _order.Tax < tax.ExemptionOrderAmount;
                    // Example: GrossSales 20.00 minus Tax 1.50 gives 18.50, which is below an
                    // ExemptionOrderAmount of 25.00, so the order is not qualified. One active
                    // item from the exemption group is then enough to skip this tax.
                    var orderContainsItemGroup = itemGroup != null && activeOrderItems.Any(i => itemGroup.ItemIds.Contains(i.ItemId));
                    if (orderIsNotQualified && orderContainsItemGroup) { 
                        continue;
                    }
                }

                // The state version is not passed, so the factory falls back to its default of 0
                // and its older Florida rule.
                var taxAmountCalculator = _taxAmountCalculatorFactory.CreateTaxAmountCalculator(tax, _settings.Options.Location);

                // Inclusive taxes are computed per item through a one-item collection, while
                // exclusive taxes are computed over the whole group at once.
                if (tax.Inclusive) {
                    foreach (var item in mapping.Value.TaxedItems) {
                        taxAmountCalculator.Calculate(tax, _order.Refund, new TaxableItemCollection(_stateVersion, item));
                    }
                } else {
                    taxAmountCalculator.Calculate(tax, _order.Refund, mapping.Value);
                }
            }

            // Only tax-exempt orders in price-update mode get this far. If they have only
            // inclusive taxes, each top-level item's inclusive tax is taken out of its price.
            // Example: OriginalPrice 5.00 with 0.45 tax leaves 4.55.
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
        /// Walks modifiers recursively, clearing taxes everywhere and restoring OriginalPrice only
        /// when resetPrice is set.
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
