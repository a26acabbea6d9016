using System;
using System.Collections.Generic;
using System.Linq;
using Pos.Settings;
using Pos.State.Exceptions;
using Syrator.Collections.Generic;

namespace Pos.State.Ordering.Calculation
{
	/// <summary>
	///     This class is used to calculate Taxes for the given order.
	/// </summary>
    [ApplicableStateVersion(StartingVersion = 45.005)]
	public class TaxCalculatorV50_I_F : ITaxCalculator
	{
		private readonly ILocationSettings _settings;
		private readonly Order _order;
		private readonly decimal _stateVersion;
		private readonly ITaxAmountCalculatorFactory _taxAmountCalculatorFactory;

		/// <summary>
		/// These flags are set only while item taxes are collected and are never reset. The check
		/// in Execute therefore sees the values left by any earlier run on this instance.
		/// </summary>
		private bool _hasInclusive;
		private bool _hasExclusive;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="order"></param>
        /// <param name="settings"></param>
        /// <param name="stateVersion"></param>
        /// <param name="taxAmountCalculatorFactory"></param>
        public TaxCalculatorV50_I_F(Order order, ILocationSettings settings, decimal stateVersion, ITaxAmountCalculatorFactory taxAmountCalculatorFactory)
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

		private void AppendSurchargeTaxes(IEnumerable<OrderSurcharge> orderSurcharges, IDictionary<int, TaxableItemCollection> taxesToApply)
		{
			foreach (var orderSurcharge in orderSurcharges)
			{
				// Surcharge taxes come only from the surcharge's settings. The set drops duplicate
				// ids, so a surcharge is added to each tax at most once.
				var taxIds = new HashSet<int>(_settings.Surcharges.GetById(orderSurcharge.SurchargeId).TaxIds)
                    .Distinct();

				foreach (var taxId in taxIds)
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
        /// Collects the item's own taxes, its revenue center's taxes, and taxes that the item or
        /// one of its modifiers triggers. It then recurses into the modifiers, passing these ids as
        /// parent ids so each modifier inherits its parent's taxes. Throws InvalidItemException
        /// when the item is not in settings.
        /// </summary>
        private void DetermineTaxesToApply(OrderItemBase orderItem, int destinationId, bool inclusiveOnly, IEnumerable<int> parentTaxIds, IEnumerable<int> parentTriggeredTaxIds, IDictionary<int, TaxableItemCollection> taxesToApply)
		{
			var item = _settings.Items.GetById(orderItem.ItemId);
			if (item == null)
				throw new InvalidItemException();

		    var taxIds = new HashSet<int>(item.TaxIds);
			var triggeredTaxIds = new IdList();
			if (item.RevenueCenterId != 0)
			{
				var rc = _settings.RevenueCenters.GetById(item.RevenueCenterId);
				foreach (var rcTaxId in rc.TaxIds)
				{
					if (!taxIds.Contains(rcTaxId))
					{
						taxIds.Add(rcTaxId);
					}
				}
			}

			// Deleted taxes never trigger. When inclusiveOnly is set, only inclusive taxes can
			// trigger.
			var allTaxes = _settings.Taxes.Values.Where(t => !t.IsDeleted && (!inclusiveOnly || t.Inclusive));
			foreach (var tax in allTaxes)
			{
				// Check if any of the modifiers have fixed taxes.
				if (tax.ModifierItemIds.Contains(orderItem.ItemId))
				{
					taxIds.Add(tax.Id);
					triggeredTaxIds.Add(tax.Id);
				}

				// One matching modifier is enough to trigger the tax; the break stops further
				// matches from adding it again.
				foreach (var modifierItemId in tax.ModifierItemIds)
				{
					if (orderItem.ContainsModifier(modifierItemId))
					{
						taxIds.Add(tax.Id);
						triggeredTaxIds.Add(tax.Id);
						break;
					}
				}
			}

            // Rollup associated parent taxes.
			if (parentTaxIds != null)
			{
				taxIds.AddRange(parentTaxIds);
			}

			if (parentTriggeredTaxIds != null)
			{
				triggeredTaxIds.AddRange(parentTriggeredTaxIds);
			}

			// Apply taxes
			foreach (var taxId in taxIds.Distinct())
			{
				var tax = _settings.Taxes.GetById(taxId);
				// Destination limits are bypassed for triggered taxes, so a tax fired by the item
				// or a modifier applies at any destination.
				if (!tax.LimitDestinations ||
					tax.DestinationIds.Contains(destinationId) ||
					triggeredTaxIds.Contains(taxId))
				{
					// Not checking ExemptionEnabled here
					// because we even want to add these taxes
					// to denote that tax should have been added
                    // for the item, but is zero.
					// For example, if tax total exempt limit is
					// set to 10.00, then if an item with a
					// price of 5.00 and a tax of 0.35 is added
					// the line will display (10% @ .35) because
					// the subtotal is below the exemption total of 10.00
					// At that point, if another item is added to bring
					// the total for the order above 10.00, then the tax
					// display will be removed from the line.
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
                            taxesToApply.Add(taxId , new TaxableItemCollection(_stateVersion));
						}

						taxesToApply[taxId].Add(orderItem);

                        // We want to remove the item from being taxed if the
                        // item was added only because it is the modifier of
                        // an inclusive fixed tax and the sub total of the
                        // modifier is below 0.00.
                        if (parentTaxIds != null &&
                            !parentTaxIds.Contains(taxId) &&
                            (orderItem.PriceWithModifiers < 0M))
                            taxesToApply[taxId].Remove(orderItem);

                        if ((tax.Type == TaxType.FlatFee) && (orderItem is OrderItemModifier) && (orderItem.Price == decimal.Zero))
                        {
                            // Inclusive Fixed Taxes cannot apply to modifier items with a 0.00 value.
                            // If a fixed tax selects a modifier as the trigger for the tax, this
                            // will force the tax to zero out because the item already has a price
                            // of 0.00.  If this happens the modifier will be removed from the 
                            // taxable items collection for the tax.
                            taxesToApply[taxId].Remove(orderItem);
                        }
					}
				}
			}

			// Apply to modifers
            foreach (var modifier in orderItem.Modifiers)
			{
				// Passing the accumulated ids means a modifier gets every tax of its parent as
				// well as its own.
				DetermineTaxesToApply(modifier, destinationId, inclusiveOnly, taxIds, triggeredTaxIds, taxesToApply);
			}
		}

        /// <summary>
        /// Computes taxes for the given order.
        /// </summary>
        /// <param name="updatePricesOnly">If true, taxes are only computed when there are only inclusive taxes. This causes exclusive prices  to not be calculated twice.</param>
        public void Execute(bool updatePricesOnly = false)
		{
			// Only active entries are taxed, but every active item's taxes are cleared first.
			var orderItems = _order.Entries.GetItems(GetItemOptions.Active).ToList();

			// Clear out the taxes and sub tax data
			ResetTaxes(orderItems, updatePricesOnly);
			// For surcharges only the taxes are cleared; their prices are never reset here.
			ResetTaxes(_order.Surcharges);

			var surcharges = _order.Surcharges.Where(i => !i.Deleted);

		    // A tax-exempt order stops here with all taxes cleared. In price-only mode it goes on,
		    // so inclusive tax can be backed out of prices at the end.
		    if (_order.TaxExempt && !updatePricesOnly)
		    {
		        return;
		    }
			var taxesToApply = new Dictionary<int, TaxableItemCollection>();

			// In price-only mode, item taxes are skipped once exclusive taxes have been seen, so
			// exclusive amounts are not computed twice. Surcharges are always appended.
			if (!updatePricesOnly || !_hasExclusive)
			{
				AppendOrderItemTaxes(orderItems, updatePricesOnly, taxesToApply);
			}
			AppendSurchargeTaxes(surcharges, taxesToApply);

			var hasCompoundTax = false;

			// Calculate Taxes
			foreach (var taxToApply in taxesToApply)
			{
				var tax = _settings.Taxes[taxToApply.Key];
				// A zero taxable base skips the tax, except for fixed taxes, which apply whatever
				// the amount.
				if ((taxToApply.Value.TotalTaxableAmount == 0) && (tax.Type != TaxType.FlatFee))
				{
					continue;
				}

				// Compound taxes are deferred until every non-compound tax has been computed.
				if (tax.CompoundTax)
				{
					hasCompoundTax = true;
					continue;
				}

				if (tax.ExemptionEnabled)
				{
					var exemptionGroup = _settings.ItemGroups.GetById(tax.ExemptionItemGroupId);
				    bool overLimit;
				    // The total compared is SubTotal, or GrossSales less Tax. A sale compares it
				    // with "<" and a refund with ">". Example: limit 10.00 and a sale subtotal of
				    // 5.00 make overLimit true, so the tax is skipped if an item of the exemption
				    // group is on the order.
				    if (tax.OrderTotalType == OrderTotalType.OrderSubTotal)
				    {
				        if (_order.Refund) {
                            overLimit = _order.SubTotal > tax.ExemptionOrderAmount;
                        }
                        else
				        {
                            overLimit = _order.SubTotal < tax.ExemptionOrderAmount;
                        }
                    }
				    else
				    {
				        if (_order.Refund) {
                            overLimit = _order.GrossSales - _order.Tax > tax.ExemptionOrderAmount;
                        }
				        else {
                            overLimit = _order.GrossSales - _order.Tax < tax.ExemptionOrderAmount;
                        }
                    }

                    // A missing exemption group means no exemption. Only active top-level items
                    // are checked against the group.
                    var anyItemInGroup = (exemptionGroup != null && orderItems.Any(i => exemptionGroup.ItemIds.Contains(i.ItemId)));
                    if (overLimit && anyItemInGroup)
                    {
                        continue;
                    }
                }

				var taxAmountCalculator = _taxAmountCalculatorFactory.CreateTaxAmountCalculator(tax, _settings.Options.Location, _stateVersion);

				// Inclusive taxes are computed per item, each in its own single-item collection.
				// Exclusive taxes are computed over the whole collection at once.
				if (tax.Inclusive)
				{
					foreach (var taxedItem in taxToApply.Value.TaxedItems)
					{
						taxAmountCalculator.Calculate(tax, _order.Refund, new TaxableItemCollection(_stateVersion, taxedItem));
					}
				}
				else
				{
					taxAmountCalculator.Calculate(tax, _order.Refund, taxToApply.Value);
				}
			}

			// Compound Tax
			if (hasCompoundTax)
			{
                // Items are grouped by their exact set of compound taxes, and each group is
                // computed together.
                var itemsTaxesAssociationCollection = new ItemsTaxesAssociationCollection42L(_settings, _stateVersion);
                itemsTaxesAssociationCollection.Initialize(taxesToApply);
				var compoundTaxAmountCalculator = new CompoundTaxAmountCalculator();


				foreach (var itemsTaxesAssociation in itemsTaxesAssociationCollection.ItemsTaxesAssociations)
				{
				    var compoundTaxes = itemsTaxesAssociation.CompoundTaxIds.Select(i => _settings.Taxes[i]).ToList();

                    if (compoundTaxes.Any())
                    {
                        compoundTaxAmountCalculator.Calculate(compoundTaxes, _order.Refund, itemsTaxesAssociation.Items);
                    }
				}
			}

            // Only applies when the order has inclusive taxes and no exclusive ones. Example:
            // OriginalPrice 10.70 with tax 0.70 gives Price 10.00. Only top-level items are
            // adjusted, not their modifiers.
            if (_order.TaxExempt && _hasInclusive && !_hasExclusive)
            {
                //zero out the included tax amounts when this is a tax exempt order
                foreach (var oi in orderItems)
                {
                    if (oi.Taxes != null && oi.Taxes.Any())
                    {
                        oi.Price = oi.OriginalPrice - oi.Taxes.Sum(i => i.Amount);
                        oi.Taxes.Clear();
                    }
                }
            }
        }

		/// <summary>
		/// Recurses through modifiers. Prices go back to OriginalPrice only when resetPrice is set.
		/// </summary>
		private void ResetTaxes(IEnumerable<OrderItemBase> orderItems, bool resetPrice)
		{
			foreach (var orderItem in orderItems)
			{
				orderItem.Taxes.Clear();
				if (resetPrice)
					orderItem.Price = orderItem.OriginalPrice;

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
