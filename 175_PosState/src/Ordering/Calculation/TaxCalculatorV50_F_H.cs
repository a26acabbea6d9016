/*
 * Computes tax amounts for an order's active items, their modifiers and its non-deleted
 * surcharges. Execute first clears existing taxes, then builds a map from tax id to the items it
 * applies to. It then runs the non-compound taxes through factory-made calculators and the
 * compound taxes per item group. DetermineTaxesToApply walks each item and recursively its
 * modifiers, so modifiers inherit their parent's tax ids. The inclusive/exclusive flags persist on
 * the instance and steer later calls.
 */
using Syrator.Collections.Generic;
using Pos.State.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.State.Ordering.Calculation
{
	[ApplicableStateVersion(StartingVersion = 42.007)]
	public class TaxCalculatorV50_F_H : ITaxCalculator
	{
		/// <summary>
		/// These flags are only ever set to true here, so they accumulate across Execute calls on
		/// the same instance.
		/// </summary>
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

		/// <summary>
		/// Surcharges take only their configured taxes; the HashSet drops duplicate ids. No
		/// destination, trigger or exemption rules apply to them.
		/// </summary>
		private void AppendSurchargeTaxes(IEnumerable<OrderSurcharge> orderSurcharges, IDictionary<int, TaxableItemCollection> taxesToApply)
		{
			foreach (OrderSurcharge orderSurcharge in orderSurcharges)
			{
				IdList taxIds = _settings.Surcharges.GetById(orderSurcharge.SurchargeId).TaxIds;
				foreach (int taxId in (from i in new HashSet<int>(taxIds) select i))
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
		/// The tax ids gathered come from the item, from its revenue center when RevenueCenterId is
		/// nonzero, from triggered taxes, and from the parent's ids when this is a modifier.
		/// </summary>
		private void DetermineTaxesToApply(OrderItemBase orderItem, int destinationId, bool inclusiveOnly, IEnumerable<int> parentTaxIds, IEnumerable<int> parentTriggeredTaxIds, IDictionary<int, TaxableItemCollection> taxesToApply)
		{
			Item item = _settings.Items.GetById(orderItem.ItemId);
			if (item == null)
			{
				throw new InvalidItemException();
			}
			HashSet<int> taxIds = new HashSet<int>(item.TaxIds);
			IdList triggeredTaxIds = new IdList();
			if (item.RevenueCenterId != 0)
			{
				RevenueCenter revenueCenter = _settings.RevenueCenters.GetById(item.RevenueCenterId);
				foreach (int taxId in revenueCenter.TaxIds)
				{
					if (taxIds.Contains(taxId))
					{
						continue;
					}
					taxIds.Add(taxId);
				}
			}
			// A tax is triggered when the item itself or any of its modifiers appears in the tax's
			// modifier list; triggered ids also go into triggeredTaxIds.
			foreach (Tax tax in from t in this._settings.Taxes.Values
													where !t.IsDeleted && (!inclusiveOnly || t.Inclusive)
													select t)
			{
				if (tax.ModifierItemIds.Contains(orderItem.ItemId))
				{
					taxIds.Add(tax.Id);
					triggeredTaxIds.Add(tax.Id);
				}
				foreach (int modifierItemId in tax.ModifierItemIds)
				{
					if (!orderItem.ContainsModifier(modifierItemId))
					{
						continue;
					}
					taxIds.Add(tax.Id);
					triggeredTaxIds.Add(tax.Id);
					break;
				}
			}
			if (parentTaxIds != null)
			{
				taxIds.AddRange(parentTaxIds);
			}
			if (parentTriggeredTaxIds != null)
			{
				triggeredTaxIds.AddRange(parentTriggeredTaxIds);
			}
			foreach (int taxId in taxIds.Distinct())
			{
				Tax tax = _settings.Taxes.GetById(taxId);
				// A destination-limited tax is skipped for other destinations unless it was
				// triggered for this item or its parent.
				if (tax.LimitDestinations)
				{
					if (!tax.DestinationIds.Contains(destinationId))
					{
						if (!triggeredTaxIds.Contains(taxId))
						{
							continue;
						}
					}
				}
				// The flags are set before the inclusiveOnly filter, so an exclusive tax on the
				// item marks _hasExclusive even in an inclusive-only pass.
				if (tax.Inclusive)
				{
					this._hasInclusive = true;
				}
				else
				{
					this._hasExclusive = true;
				}
				if (inclusiveOnly && !tax.Inclusive)
				{
					continue;
				}
				if (!taxesToApply.ContainsKey(taxId))
				{
					taxesToApply.Add(taxId, new TaxableItemCollection(this._stateVersion));
				}
				taxesToApply[taxId].Add(orderItem);
				// A negative-priced modifier stays only in taxes inherited from its parent. For
				// example, with parent tax 1 and the modifier's own tax 5, it is removed from tax
				// 5 but kept in tax 1.
				if (parentTaxIds != null && !parentTaxIds.Contains(taxId) && orderItem.PriceWithModifiers < decimal.Zero)
				{
					taxesToApply[taxId].Remove(orderItem);
				}
				if (tax.Type == TaxType.FlatFee && orderItem is OrderItemModifier && orderItem.Price == decimal.Zero)
				{
					taxesToApply[taxId].Remove(orderItem);
				}
			}
			// The full taxIds set is passed down, including ids skipped here for destination, so
			// modifiers still inherit them.
			foreach (OrderItemModifier modifier in orderItem.Modifiers)
			{
				this.DetermineTaxesToApply(modifier, destinationId, inclusiveOnly, taxIds, triggeredTaxIds, taxesToApply);
			}
		}

		/// <summary>
		/// When updatePricesOnly is true, item prices are also reset to OriginalPrice and only
		/// inclusive item taxes are gathered.
		/// </summary>
		public void Execute(bool updatePricesOnly = false)
		{
			List<OrderItem> activeItems = _order.Entries.GetItems(GetItemOptions.Active).ToList();
			ResetTaxes(activeItems, updatePricesOnly);
			ResetTaxes(_order.Surcharges);
			IEnumerable<OrderSurcharge> surcharges = from i in _order.Surcharges
																							 where !i.Deleted
																							 select i;
			// A tax-exempt order ends here with all taxes cleared unless only prices are being
			// updated.
			if (_order.TaxExempt && !updatePricesOnly)
			{
				return;
			}
			Dictionary<int, TaxableItemCollection> taxesToApply = new Dictionary<int, TaxableItemCollection>();
			// The exclusive hasCompoundTax comes from an earlier run, since this instance keeps it across
			// calls.
			if(!updatePricesOnly || !_hasExclusive)
			{
				AppendOrderItemTaxes(activeItems, updatePricesOnly, taxesToApply);
			}		
			AppendSurchargeTaxes(surcharges, taxesToApply);
			bool hasCompoundTax = false;
			foreach (KeyValuePair<int, TaxableItemCollection> keyValuePair in taxesToApply)
			{
				Tax tax = _settings.Taxes[keyValuePair.Key];
				// Taxes with a zero taxable amount are skipped unless they are flat fees. Compound
				// taxes are deferred to the grouped pass below.
				if (keyValuePair.Value.TotalTaxableAmount != decimal.Zero || tax.Type == TaxType.FlatFee)
				{
					if (tax.CompoundTax)
					{
						hasCompoundTax = true;
					}
					else
					{
						if (tax.ExemptionEnabled)
						{
							ItemGroup itemGroup = _settings.ItemGroups.GetById(tax.ExemptionItemGroupId);
							bool belowExemptionAmount;
							// Example: with an exemption amount of 10, an order subtotal of 8 and
							// an active item in the exemption group, the tax is skipped. If the
							// group is not found, the tax is never skipped.
							if (tax.OrderTotalType == OrderTotalType.OrderSubTotal)
							{
								belowExemptionAmount = _order.SubTotal < tax.ExemptionOrderAmount;
							}
							else
							{
								belowExemptionAmount = _order.GrossSales - _order.Tax < tax.ExemptionOrderAmount;
							}
							bool hasExemptionGroupItem = itemGroup != null && activeItems.Any((OrderItem i) => itemGroup.ItemIds.Contains(i.ItemId));
							if (belowExemptionAmount && hasExemptionGroupItem)
							{
								continue;
							}
						}
						ITaxAmountCalculator taxAmountCalculator = _taxAmountCalculatorFactory.CreateTaxAmountCalculator(tax, _settings.Options.Location, new decimal?(this._stateVersion));
						if (!tax.Inclusive)
						{
							taxAmountCalculator.Calculate(tax, this._order.Refund, keyValuePair.Value);
						}
						else
						{
							// Inclusive taxes are calculated on a single-item collection per item,
							// so each amount depends on that item alone, not on the collection
							// total.
							foreach (ITaxedItem taxedItem in keyValuePair.Value.TaxedItems)
							{
								taxAmountCalculator.Calculate(tax, this._order.Refund, new TaxableItemCollection(this._stateVersion, taxedItem));
							}
						}
					}
				}
			}
			// Compound taxes are computed per group of items sharing the same compound tax ids;
			// groups with no compound ids are skipped.
			if (hasCompoundTax)
			{
				ItemsTaxesAssociationCollection42L itemsTaxesAssociationCollection42L = new ItemsTaxesAssociationCollection42L(this._settings, this._stateVersion);
				itemsTaxesAssociationCollection42L.Initialize(taxesToApply);
				CompoundTaxAmountCalculator compoundTaxAmountCalculator = new CompoundTaxAmountCalculator();
				using (IEnumerator<ItemsTaxesAssociation42L> enumerator = itemsTaxesAssociationCollection42L.ItemsTaxesAssociations.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						ItemsTaxesAssociation42L current = enumerator.Current;
						List<Tax> compoundTaxes = (from i in current.CompoundTaxIds
															select _settings.Taxes[i]).ToList<Tax>();
						if (!compoundTaxes.Any<Tax>())
						{
							continue;
						}
						compoundTaxAmountCalculator.Calculate(compoundTaxes, this._order.Refund, current.Items);
					}
				}
			}
			// This is reachable only with updatePricesOnly on a tax-exempt order. When only
			// inclusive taxes were seen, each price drops by its tax total and the taxes are
			// removed. For example, an original price of 11 with 1 of tax becomes 10.
			if (_order.TaxExempt && this._hasInclusive && !this._hasExclusive)
			{
				foreach (OrderItem orderItem in activeItems)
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
		/// Recurses into modifiers so that nested modifiers are cleared and, if requested, repriced
		/// too.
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
