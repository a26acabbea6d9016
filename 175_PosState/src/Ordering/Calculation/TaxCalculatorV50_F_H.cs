using Syrator.Collections.Generic;
using Pos.State.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.State.Ordering.Calculation
{
	/// <summary>
	/// Computes item, revenue-centre, modifier-triggered and surcharge taxes for one order, then
	/// compound taxes, then strips inclusive tax from exempt orders.
	/// </summary>
	[ApplicableStateVersion(StartingVersion = 42.007)]
	public class TaxCalculatorV50_F_H : ITaxCalculator
	{
		private bool _hasExclusive;
		private bool _hasInclusive;
		private readonly Order _order;
		private readonly Pos.Settings.ILocationSettings _settings;
		private readonly decimal _stateVersion;
		private readonly ITaxAmountCalculatorFactory _taxAmountCalculatorFactory;

		public TaxCalculatorV50_F_H(Order order, Pos.Settings.ILocationSettings settings, decimal stateVersion, ITaxAmountCalculatorFactory taxAmountCalculatorFactory)
		{
			_order = order;
			_settings = settings;
			_stateVersion = stateVersion;
			_taxAmountCalculatorFactory = taxAmountCalculatorFactory;
		}

		private void AppendOrderItemTaxes(IEnumerable<OrderItem> orderItems, bool inclusiveOnly, IDictionary<int, TaxableItemCollection> taxesToApply)
		{
			foreach (OrderItem orderItem in orderItems)
			{
				DetermineTaxesToApply(orderItem, orderItem.DestinationId, inclusiveOnly, null, null, taxesToApply);
			}
		}

		private void AppendSurchargeTaxes(IEnumerable<OrderSurcharge> orderSurcharges, IDictionary<int, TaxableItemCollection> taxesToApply)
		{
			foreach (OrderSurcharge order in orderSurcharges)
			{
				IdList taxIds = _settings.Surcharges.GetById(order.SurchargeId).TaxIds;
				foreach (int taxId in (from i in new HashSet<int>(taxIds) select i))
				{
					if (!taxesToApply.ContainsKey(taxId))
					{
						taxesToApply.Add(taxId, new TaxableItemCollection(_stateVersion));
					}
					taxesToApply[taxId].Add(order);
				}
			}
		}

		/// <summary>
		/// Recurses into modifiers, passing this item's tax ids and triggered ids so each modifier
		/// inherits its parent's taxes.
		/// </summary>
		private void DetermineTaxesToApply(OrderItemBase orderItem, int destinationId, bool inclusiveOnly, IEnumerable<int> parentTaxIds, IEnumerable<int> parentTriggeredTaxIds, IDictionary<int, TaxableItemCollection> taxesToApply)
		{
			Item item = _settings.Items.GetById(orderItem.ItemId);
			if (item == null)
			{
				throw new InvalidItemException();
			}
			HashSet<int> nums = new HashSet<int>(item.TaxIds);
			IdList nums1 = new IdList();
			if (item.RevenueCenterId != 0)
			{
				RevenueCenter revenueCenter = _settings.RevenueCenters.GetById(item.RevenueCenterId);
				foreach (int taxId in revenueCenter.TaxIds)
				{
					if (nums.Contains(taxId))
					{
						continue;
					}
					nums.Add(taxId);
				}
			}
			// A tax is triggered when the item itself or any of its modifiers appears in the tax's
			// modifier list; triggered ids also go into nums1.
			foreach (Tax tax in from t in this._settings.Taxes.Values
													where !t.IsDeleted && (!inclusiveOnly || t.Inclusive)
													select t)
			{
				if (tax.ModifierItemIds.Contains(orderItem.ItemId))
				{
					nums.Add(tax.Id);
					nums1.Add(tax.Id);
				}
				foreach (int modifierItemId in tax.ModifierItemIds)
				{
					if (!orderItem.ContainsModifier(modifierItemId))
					{
						continue;
					}
					nums.Add(tax.Id);
					nums1.Add(tax.Id);
					break;
				}
			}
			if (parentTaxIds != null)
			{
				nums.AddRange(parentTaxIds);
			}
			if (parentTriggeredTaxIds != null)
			{
				nums1.AddRange(parentTriggeredTaxIds);
			}
			foreach (int num in nums.Distinct())
			{
				Tax taxe = _settings.Taxes.GetById(num);
				// Triggered taxes still apply outside their listed destinations; only
				// non-triggered ones are skipped there.
				if (taxe.LimitDestinations)
				{
					if (!taxe.DestinationIds.Contains(destinationId))
					{
						if (!nums1.Contains(num))
						{
							continue;
						}
					}
				}
				// These flags are set before the inclusive-only filter, so they record every tax
				// met, not only the ones applied.
				if (taxe.Inclusive)
				{
					this._hasInclusive = true;
				}
				else
				{
					this._hasExclusive = true;
				}
				if (inclusiveOnly && !taxe.Inclusive)
				{
					continue;
				}
				if (!taxesToApply.ContainsKey(num))
				{
					taxesToApply.Add(num, new TaxableItemCollection(this._stateVersion));
				}
				taxesToApply[num].Add(orderItem);
				// A negative-priced modifier is kept only for taxes inherited from its parent, so
				// it reduces those and nothing else.
				if (parentTaxIds != null && !parentTaxIds.Contains(num) && orderItem.PriceWithModifiers < new decimal(0))
				{
					taxesToApply[num].Remove(orderItem);
				}
				// Zero-priced modifiers are dropped from add-on taxes.
				if (taxe.Type == TaxType.FlatFee && orderItem is OrderItemModifier && orderItem.Price == new decimal(0))
				{
					taxesToApply[num].Remove(orderItem);
				}
			}
			foreach (OrderItemModifier modifier in orderItem.Modifiers)
			{
				this.DetermineTaxesToApply(modifier, destinationId, inclusiveOnly, nums, nums1, taxesToApply);
			}
		}

		/// <summary>
		/// With updatePricesOnly, prices are reset to their original values and only inclusive
		/// taxes are gathered from items.
		/// </summary>
		public void Execute(bool updatePricesOnly = false)
		{
			List<OrderItem> list = _order.Entries.GetItems(GetItemOptions.Active).ToList();
			ResetTaxes(list, updatePricesOnly);
			ResetTaxes(_order.Surcharges);
			IEnumerable<OrderSurcharge> surcharges = from i in _order.Surcharges
																							 where !i.Deleted
																							 select i;
			// A tax-exempt order keeps its taxes cleared, unless prices are being recomputed for
			// inclusive tax.
			if (_order.TaxExempt && !updatePricesOnly)
			{
				return;
			}
			Dictionary<int, TaxableItemCollection> nums = new Dictionary<int, TaxableItemCollection>();
			// The exclusive flag comes from an earlier run, since this instance keeps it across
			// calls.
			if(!updatePricesOnly || !_hasExclusive)
			{
				AppendOrderItemTaxes(list, updatePricesOnly, nums);
			}		
			AppendSurchargeTaxes(surcharges, nums);
			bool flag = false;
			foreach (KeyValuePair<int, TaxableItemCollection> keyValuePair in nums)
			{
				Tax item = _settings.Taxes[keyValuePair.Key];
				// Add-on taxes run even on a zero taxable amount; other taxes with nothing taxable
				// are skipped.
				if (keyValuePair.Value.TotalTaxableAmount != new decimal(0) || item.Type == TaxType.FlatFee)
				{
					// Compound taxes are deferred until all plain taxes are done, because they
					// build on those amounts.
					if (item.CompoundTax)
					{
						flag = true;
					}
					else
					{
						if (item.ExemptionEnabled)
						{
							ItemGroup itemGroup = _settings.ItemGroups.GetById(item.ExemptionItemGroupId);
							bool subTotal;
							if (item.OrderTotalType == OrderTotalType.OrderSubTotal)
							{
								subTotal = _order.SubTotal < item.ExemptionOrderAmount;
							}
							else
							{
								// For non-subtotal exemptions the threshold is checked against
								// gross sales less tax already on the order.
								subTotal = _order.GrossSales - _order.Tax < item.ExemptionOrderAmount;
							}
							bool orderItems = itemGroup != null && list.Any((OrderItem i) => itemGroup.ItemIds.Contains(i.ItemId));
							// The exemption applies only when both the order is below the amount
							// and an item of the exemption group is present.
							if (subTotal && orderItems)
							{
								continue;
							}
						}
						ITaxAmountCalculator itaxAmountCalculator = _taxAmountCalculatorFactory.CreateTaxAmountCalculator(item, _settings.Options.Location, new decimal?(this._stateVersion));
						if (!item.Inclusive)
						{
							itaxAmountCalculator.Calculate(item, this._order.Refund, keyValuePair.Value);
						}
						else
						{
							// Inclusive tax is calculated per item, each in its own collection,
							// rather than over the pooled total.
							foreach (ITaxedItem taxedItem in keyValuePair.Value.TaxedItems)
							{
								itaxAmountCalculator.Calculate(item, this._order.Refund, new TaxableItemCollection(this._stateVersion, taxedItem));
							}
						}
					}
				}
			}
			if (flag)
			{
				// Items are grouped by their exact set of compound taxes so each group is
				// calculated once.
				ItemsTaxesAssociationCollection42L itemsTaxesAssociationCollection42L = new ItemsTaxesAssociationCollection42L(this._settings, this._stateVersion);
				itemsTaxesAssociationCollection42L.Initialize(nums);
				CompoundTaxAmountCalculator compoundTaxAmountCalculator = new CompoundTaxAmountCalculator();
				using (IEnumerator<ItemsTaxesAssociation42L> enumerator1 = itemsTaxesAssociationCollection42L.ItemsTaxesAssosiations.GetEnumerator())
				{
					while (enumerator1.MoveNext())
					{
						ItemsTaxesAssociation42L current = enumerator1.Current;
						List<Tax> list1 = (from i in current.CompoundTaxIds
															select _settings.Taxes[i]).ToList<Tax>();
						if (!list1.Any<Tax>())
						{
							continue;
						}
						compoundTaxAmountCalculator.Calculate(list1, this._order.Refund, current.Items);
					}
				}
			}
			// Only when every tax met was inclusive is the tax taken back out of the price, e.g.
			// 10.00 with 0.91 tax becomes 9.09.
			if (_order.TaxExempt && this._hasInclusive && !this._hasExclusive)
			{
				foreach (OrderItem orderItem in list)
				{
					if (orderItem.Taxes == null || !orderItem.Taxes.Any<OrderItemTax>())
					{
						continue;
					}
					orderItem.Price = orderItem.OriginalPrice - orderItem.Taxes.Sum<OrderItemTax>((OrderItemTax i) => i.Amount);
					orderItem.Taxes.Clear();
				}
			}
		}
		/// <summary>
		/// Recurses through modifiers so nested modifiers are also cleared and, if asked, repriced.
		/// </summary>
		private void ResetTaxes(IEnumerable<OrderItemBase> orderItems, bool resetPrice)
		{
			foreach (OrderItemBase orderItem in orderItems)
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
			foreach (OrderSurcharge orderSurcharge in orderSurcharges)
			{
				orderSurcharge.Taxes.Clear();
			}
		}
	}
}
