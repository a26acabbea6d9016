using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Collections.Generic;
using Pos.Settings;
using Pos.State.Exceptions;
using Pos.Utilities;

namespace Pos.State.Ordering.Calculation
{
	/// <summary>
	/// Calculates item and surcharge taxes for one order; the inclusive and exclusive flags and the
	/// pending-tax maps make a single instance meant for one order state at a time.
	/// </summary>
	[ApplicableStateVersion(StartingVersion = 0d)]
	public class TaxCalculator : ITaxCalculator
	{
		#region fields

		private bool _hasExclusive;
		private bool _hasInclusive;

		private readonly Order _order;
		private readonly ILocationSettings _settings;
		private readonly decimal _stateVersion;
		private Dictionary<int, List<OrderSurcharge>> _surchargeTaxesToApply = new Dictionary<int, List<OrderSurcharge>>();
		private Dictionary<int, List<OrderItemBase>> _taxesToApply = new Dictionary<int, List<OrderItemBase>>();

		#endregion fields

		#region constructor

		public TaxCalculator(Order order, ILocationSettings settings, decimal stateVersion)
		{
			_order = order;
			_settings = settings;
			_stateVersion = stateVersion;
		}

		#endregion constructor

		#region ITaxCalculator

		public void Execute(bool updatePricesOnly = false)
		{
			// Only active items are taxed, but every surcharge has its taxes cleared below, so
			// deleted surcharges never keep stale taxes.
			var orderItems = _order.Entries.GetItems(GetItemOptions.Active);

			// reset all taxes first
			ResetTaxes(orderItems, updatePricesOnly);

			var orderSurcharges = _order.Surcharges;
			ResetTaxes(orderSurcharges);

			var surcharges = _order.Surcharges.Where(i => !i.Deleted);

			// Taxes are cleared before this return, so a tax-exempt order always ends with no
			// taxes when not just updating prices.
			if (_order.TaxExempt && !updatePricesOnly)
			{
				return; // no need to determine taxes to apply if the order is 'TaxExempt'.
			}

			foreach (var orderItem in orderItems)
			{
				DetermineTaxesToApply(orderItem, orderItem.DestinationId, updatePricesOnly);
			}

			// In price-only mode taxes are applied only when no exclusive tax was found, because
			// inclusive taxes are the ones that change the price.
			if (!updatePricesOnly || !_hasExclusive)
			{
				foreach (var kvp in _taxesToApply)
				{
					var tax = _settings.Taxes[kvp.Key];

					if (tax.Type == TaxType.FlatFee)
					{
						ApplyFlatTax(tax, kvp.Value);
					}
					else
					{
						ApplyPercentTax(tax, kvp.Value);
					}
				}

				// For a tax-exempt order with only inclusive taxes, the inclusive tax is taken out
				// of the price and then dropped. Example: original 10.00 with 0.83 inclusive tax
				// gives price 9.17 and no tax lines.
				if (_order.TaxExempt && _hasInclusive && !_hasExclusive)
				{
					foreach (var item in _taxesToApply.SelectMany(i => i.Value).Distinct())
					{
						item.Price = item.OriginalPrice 
							- item.Taxes.Sum(i => i.Amount);

						item.Taxes.Clear();
					}
				}
				
			}
			// Cleared here, so the surcharge block below never sees item entries and the next
			// Execute starts empty.
			_taxesToApply.Clear();

			foreach (var surcharge in surcharges)
			{
				DetermineTaxesToApply(surcharge);
			}

			foreach (var kvp in _surchargeTaxesToApply)
			{
				var tax = _settings.Taxes[kvp.Key];

				if (tax.Type == TaxType.FlatFee)
				{
					ApplyFlatTax(tax, kvp.Value);
				}
				else
				{
					ApplyPercentTax(tax, kvp.Value);
				}
			}

			// The item map was already cleared above, so this loop finds nothing to change.
			if (_order.TaxExempt && _hasInclusive && !_hasExclusive)
			{
				foreach (var item in _taxesToApply.SelectMany(i => i.Value).Distinct())
				{
					item.Price = item.OriginalPrice
						- item.Taxes.Sum(i => i.Amount);

					item.Taxes.Clear();
				}

			}
			_surchargeTaxesToApply.Clear();
		}

		#endregion ITaxCalculator

		#region private calculation helpers

		private void ApplyFlatTax(Tax tax, List<OrderItemBase> orderItems)
		{
			foreach (var orderItem in orderItems)
			{
				var amount = CalculateFlatTax(tax, orderItem.GetTaxablePrice(_stateVersion));

				// Tax line ids are 1-based and follow the count of tax lines already on the item.
				var orderItemTax = new OrderItemTax(orderItem.Taxes.Count + 1, tax.Id, amount, tax.Inclusive);
				orderItem.Taxes.Add(orderItemTax);
			}
		}

		private void ApplyFlatTax(Tax tax, List<OrderSurcharge> orderSurcharges)
		{
			foreach (var orderSurcharge in orderSurcharges)
			{
				var amount = CalculateFlatTax(tax, orderSurcharge.Amount);

				var orderSurchargeTax = new OrderSurchargeTax(orderSurcharge.Taxes.Count + 1, tax.Id, amount);
				orderSurcharge.Taxes.Add(orderSurchargeTax);
			}
		}

		private void ApplyPercentTax(Tax tax, IEnumerable<OrderItemBase> orderItems)
		{
			// From version 31.5, inclusive taxes are rounded per line item, and exclusive taxes
			// are rounded once over the whole group.
			if (_stateVersion >= 31.5m)
			{
				// inclusive taxes are based per line-item: each line-item is
				// individually summed, tax rounded, and then allocated

				if (tax.Inclusive)
				{
					foreach (var orderItem in orderItems)
					{
						ApplyPercentTaxInternal(tax, new[] {orderItem});
					}
				}
				else
				{
					ApplyPercentTaxInternal(tax, orderItems);
				}
			}
			else
			{
				// old implementation where tax is sum of all tax-applicable items

				var taxRate = tax.Amount / 100m;
				var itemPrice = orderItems.Sum(i => i.GetTaxablePrice(_stateVersion));

				if (_order.Refund)
				{
					itemPrice = -itemPrice;
				}

				decimal taxAmount;
				// In the old path an inclusive tax is only treated as inclusive when no exclusive
				// tax applies anywhere on the order.
				var isInclusive = tax.Inclusive && !_hasExclusive;

				if (isInclusive)
				{
					// Pulls tax out of a price that already contains it. Example: 10.80 at 8%
					// gives 10.80 * 0.08 / 1.08 = 0.80.
					taxAmount = (itemPrice * taxRate) / (1m + taxRate);
					taxAmount = MoneyHelper.Round(taxAmount, tax.RoundingMethod);
				}
				else
				{
					taxAmount = itemPrice * taxRate;
					taxAmount = MoneyHelper.Round(taxAmount, tax.RoundingMethod);
				}

				// The rounded total is spread over the items by their unrounded shares, so the
				// item lines add up to exactly taxAmount.
				orderItems.Allocate(taxAmount, i => GetTaxAmount(i, taxRate, isInclusive), (i, a) =>
					{
						var orderItemTax = new OrderItemTax(i.Taxes.Count + 1, tax.Id, a, isInclusive);
						i.Taxes.Add(orderItemTax);
					});
			}
		}

		private void ApplyPercentTax(Tax tax, List<OrderSurcharge> orderSurcharges)
		{
			var taxRate = tax.Amount / 100m;
			var surchargeAmount = orderSurcharges.Sum(i => i.Amount);

			// Refunds flip the sign, so the surcharge tax comes out negative.
			if (_order.Refund)
			{
				surchargeAmount = -surchargeAmount;
			}

			// be sure to handle rounding error when allocating
			var totalTax = MoneyHelper.Round(surchargeAmount * taxRate, tax.RoundingMethod);

			orderSurcharges.Allocate(totalTax, i => i.Amount * taxRate, (i, a) =>
			{
				var orderSurchargeTax = new OrderSurchargeTax(i.Taxes.Count + 1, tax.Id, a);
				i.Taxes.Add(orderSurchargeTax);
			});
		}

		private void ApplyPercentTaxInternal(Tax tax, IEnumerable<OrderItemBase> orderItems)
		{
			// Always true when reached from ApplyPercentTax, which only calls this for version
			// 31.5 or later.
			var taxApplicableOnInclusiveSurcharge = _stateVersion >= 31.5m;

			var taxRate = tax.Amount / 100m;
			var itemPrice = orderItems.Sum(i => i.GetTaxablePrice(_stateVersion));

			if (_order.Refund)
			{
				itemPrice = -itemPrice;
			}

			var taxAmount = itemPrice * taxRate;
			var isInclusive = tax.Inclusive;

			if (isInclusive)
			{
				taxAmount = taxAmount / (1m + taxRate);
			}

			taxAmount = MoneyHelper.Round(taxAmount, tax.RoundingMethod);

			orderItems.Allocate(taxAmount, i => GetTaxAmount(i, taxRate, isInclusive), (i, a) =>
				{
					var orderItemTax = new OrderItemTax(i.Taxes.Count + 1, tax.Id, a, isInclusive);
					i.Taxes.Add(orderItemTax);
				}, taxApplicableOnInclusiveSurcharge, i => i.GetTaxablePrice(_stateVersion));
		}

		private decimal CalculateFlatTax(Tax tax, decimal itemPrice)
		{
			// From version 31.3 the flat tax is changed so price plus tax lands on a rounded
			// value. Example: price 1.005 with flat 0.10 rounded to 1.11 gives tax 0.105.
			if (_stateVersion >= 31.3m)
			{
				// flat tax needs adjusted to the 'currency aware' rounding
				// think of this as allocation math in reverse
				var rounded = MoneyHelper.Round(tax.Amount + itemPrice,
					tax.RoundingMethod);
				return rounded - itemPrice;
			}
			return tax.Amount;
		}

		// determines which taxes to apply to the given orderItem and adds them to the _taxesToApply collection.
		private void DetermineTaxesToApply(
			OrderItemBase orderItem, int destinationId,
			bool inclusiveOnly,
			IEnumerable<int> parentTaxIds = null, IEnumerable<int> parentTriggeredTaxIds = null)
		{
			// Throws for an item id missing from settings, so one unknown item stops the whole tax
			// run.
			var item = _settings.Items.GetById(orderItem.ItemId);
			if (item == null)
			{
				throw new InvalidItemException();
			}

			// gather all taxes that could apply to this order item
			// normal scenario: taxes assigned to item + taxes assigned to menu item's revenue center
 			var taxesToEvaluate = new HashSet<int>(item.TaxIds);

			// if revenue center is present then add its taxids as well
			if (item.RevenueCenterId != 0)
			{
				var revenueCenter = _settings.RevenueCenters.GetById(item.RevenueCenterId);
				foreach (var taxId in revenueCenter.TaxIds)
				{
					if (!taxesToEvaluate.Contains(taxId))
					{
						taxesToEvaluate.Add(taxId);
					}
				}
			}

			// for each tax, determine if the item should be taxed
			var taxesTriggered = new IdList();
			// In price-only mode only inclusive taxes may be triggered.
			foreach (var tax in _settings.Taxes.Values.Where(t => !t.IsDeleted && (!inclusiveOnly || t.Inclusive)))
			{
				// if the tax is triggered by this item itself, then tax it
				if (tax.ModifierItemIds.Contains(orderItem.ItemId))
				{
					taxesToEvaluate.Add(tax.Id);
					taxesTriggered.Add(tax.Id);
				}

				// also, if the tax is triggered by one of the modifiers added to the order item
				foreach (var modifierItemId in tax.ModifierItemIds)
				{
					if (orderItem.ContainsModifier(modifierItemId))
					{
						taxesToEvaluate.Add(tax.Id);
						taxesTriggered.Add(tax.Id);
						break;
					}
				}
			}

			// this is what the parent needs to look at if it's a modifier
			if (parentTaxIds != null)
			{
				// Modifiers inherit every tax their parent evaluates, so a taxed parent also taxes
				// its modifiers.
				taxesToEvaluate.AddRange(parentTaxIds);
			}

			if (parentTriggeredTaxIds != null)
			{
				taxesTriggered.AddRange(parentTriggeredTaxIds);
			}

			foreach (var taxId in taxesToEvaluate.Distinct())
			{
				var tax = _settings.Taxes.GetById(taxId);

				// if the tax applies to a destination, then the order-wide destinationId must be present as an
				// applicable destination; also, if the tax is triggered by this item, then the tax applies to
				// destinations for just this item.
				if (!tax.LimitDestinations || tax.DestinationIds.Contains(destinationId) || taxesTriggered.Contains(taxId))
				{
					// keep track of inclusive and exclusive taxes applied
					if (tax.Inclusive)
					{
						_hasInclusive = true;
					}
					else
					{
						_hasExclusive = true;
					}

					// The inclusive and exclusive flags are set even for taxes skipped in
					// inclusive-only mode, so Execute can tell when exclusive taxes exist.
					if (!inclusiveOnly || tax.Inclusive)
					{
						_taxesToApply.GetOrCreateValue(taxId).Add(orderItem);
					}
				}
			}

			// determine taxes to apply for any nested modifiers, but pass along these parent taxes so they know
			// if they want to be taxed the same
			foreach (var modifier in orderItem.Modifiers)
			{
				// Recursion reaches modifiers at any depth; each level adds to the parent's tax
				// sets.
				DetermineTaxesToApply(modifier, destinationId, inclusiveOnly, taxesToEvaluate, taxesTriggered);
			}
		}

		private void DetermineTaxesToApply(OrderSurcharge orderSurcharge)
		{
			var surcharge = _settings.Surcharges.GetById(orderSurcharge.SurchargeId);

			var taxIds = new HashSet<int>(surcharge.TaxIds);
			var distinctTaxIds = taxIds.Distinct();

			
			foreach (var taxId in distinctTaxIds)
			{
				var tax = _settings.Taxes.GetById(taxId);
				_surchargeTaxesToApply.GetOrCreateValue(taxId).Add(orderSurcharge);
			}
		}

		// gets the amount of tax for the given item (usually modified by stateVersion, item refund)
		private decimal GetTaxAmount(OrderItemBase item, decimal taxRate, bool isInclusive)
		{
			decimal amount = 0.0m;
			// Refund negation applies to allocation weights only from version 6.0, so older states
			// weigh refunds by positive prices.
			if (_stateVersion >= 6.0m && _order.Refund)
			{
				amount = -item.GetTaxablePrice(_stateVersion) * taxRate;
			}
			else
			{
				amount = item.GetTaxablePrice(_stateVersion) * taxRate;
			}

			if (_stateVersion >= 31.5m)
			{
				if (isInclusive)
				{
					// From version 31.5 the weights are reduced for inclusive tax, matching the
					// inclusive total they share out.
					amount = amount / (1m + taxRate);
				}
			}

			return amount;
		}

		private void ResetTaxes(IEnumerable<OrderItemBase> orderItems, bool resetPrice)
		{
			// unfortunately, we have to loop over every orderItem and modifier to clear their taxes.
			foreach (var orderItem in orderItems)
			{
				orderItem.Taxes.Clear();

				if (resetPrice)
				{
					orderItem.Price = orderItem.OriginalPrice;
				}

				// Modifiers are nested, so clearing has to recurse to reset every level.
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

		#endregion private calculation helpers
	}
}
