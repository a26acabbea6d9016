using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Collections.Generic;
using Pos.State.Exceptions;
using Pos.Settings;

namespace Pos.State.Ordering.Calculation
{
	/// <summary>
	/// Original state V42 - add tax per item per surcharge per order
	/// </summary>
	[ApplicableStateVersion(StartingVersion = 33.11)]
	public class TaxCalculatorV42L : ITaxCalculator
	{
		#region Private

		/// <summary>
		/// Set only while collecting item taxes and never cleared here, so a later Execute on the
		/// same instance sees the flags left by earlier runs.
		/// </summary>
		private bool _hasExclusive;
		private bool _hasInclusive;

		private readonly Order _order;
		private readonly ILocationSettings _settings;
		private readonly decimal _stateVersion;
		private readonly ITaxAmountCalculatorFactory _taxAmountCalculatorFactory;

		#endregion Private

		#region Constructors

		public TaxCalculatorV42L(Order order, ILocationSettings settings, decimal stateVersion, ITaxAmountCalculatorFactory taxAmountCalculatorFactory)
		{
			_order = order;
			_settings = settings;
			_stateVersion = stateVersion;
			_taxAmountCalculatorFactory = taxAmountCalculatorFactory;
		}

		#endregion Constructors

		/// <summary>
		/// Each top-level item starts with no parent tax ids and carries its own destination down
		/// to all of its modifiers.
		/// </summary>
		private void AppendOrderItemTaxes(IEnumerable<OrderItem> orderItems, bool inclusiveOnly, IDictionary<int, TaxableItemCollection> taxesToApply)
		{
			foreach (var orderItem in orderItems)
			{
				DetermineTaxesToApply(orderItem, orderItem.DestinationId, inclusiveOnly, null, null, taxesToApply);
			}
		}

		/// <summary>
		/// A surcharge is taxed only by the tax ids on its own settings; item, revenue centre,
		/// destination and inclusive rules do not apply to it.
		/// </summary>
		private void AppendSurchargeTaxes(IEnumerable<OrderSurcharge> orderSurcharges, IDictionary<int, TaxableItemCollection> taxesToApply)
		{
			foreach (var orderSurcharge in orderSurcharges)
			{
				// get all of the taxes to apply for the surcharge
				var taxIds = new HashSet<int>(_settings.Surcharges.GetById(orderSurcharge.SurchargeId).TaxIds);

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
		/// Recursion method so that it can walk modifiers. parent taxIds and destinations are so that a parent's tax ids can apply to its modifiers
		/// </summary>
		/// <param name="orderItem"></param>
		/// <param name="destinationId"></param>
		/// <param name="inclusiveOnly"></param>
		/// <param name="parentTaxIds"></param>
		/// <param name="taxesToApply"></param>
		private void DetermineTaxesToApply(OrderItemBase orderItem, int destinationId, bool inclusiveOnly, IEnumerable<int> parentTaxIds, IEnumerable<int> parentTriggeredTaxIds, IDictionary<int, TaxableItemCollection> taxesToApply)
		{
			var item = _settings.Items.GetById(orderItem.ItemId);
			if (item == null)
			{
				throw new InvalidItemException();
			}

			// get all of the taxes to apply for the item
			var taxIds = new HashSet<int>(item.TaxIds);

			var itemTaxIds = new IdList();

			// the item may also have a revenue center attached, we should add the revenue center taxes too.
			if (item.RevenueCenterId != 0)
			{
				var revenueCenter = _settings.RevenueCenters.GetById(item.RevenueCenterId);

				foreach (var revenueCenterTaxId in revenueCenter.TaxIds)
				{
					if (!taxIds.Contains(revenueCenterTaxId))
					{
						taxIds.Add(revenueCenterTaxId);
					}
				}
			}

			// go through all taxes containing this item as a mod taxid.
			// this is done primarily for item-related taxes.
			var applicableTaxes = _settings.Taxes.Values.Where(t => !t.IsDeleted && (!inclusiveOnly || t.Inclusive));
			foreach (var tax in applicableTaxes)
			{
				// This matches a tax whose modifier list names the item itself.
				if (tax.ModifierItemIds.Contains(orderItem.ItemId))
				{
					taxIds.Add(tax.Id);
					itemTaxIds.Add(tax.Id);
				}

				// This matches a tax whose modifier list names one of the item's modifiers; the
				// break stops it adding the same tax again.
				foreach (var modifierItemId in tax.ModifierItemIds)
				{
					if (!orderItem.ContainsModifier(modifierItemId))
					{
						continue;
					}

					taxIds.Add(tax.Id);
					itemTaxIds.Add(tax.Id);
					break;
				}
			}

			if (parentTaxIds != null)
			{
				// A modifier inherits every tax its parent kept before the destination filter, so
				// the filter below runs again for the modifier.
				taxIds.AddRange(parentTaxIds);
			}

			if (parentTriggeredTaxIds != null)
			{
				itemTaxIds.AddRange(parentTriggeredTaxIds);
			}

			foreach (var taxId in taxIds.Distinct())
			{
				var tax = _settings.Taxes.GetById(taxId);

				// if the tax limit destinations, require that the tax has the destination id applied for the item or the tax is still included with the item
				if (tax.LimitDestinations && !tax.DestinationIds.Contains(destinationId) && !itemTaxIds.Contains(taxId))
				{
					continue;
				}

				// record flags if inclusive or exclusive taxes are present
				if (tax.Inclusive)
				{
					_hasInclusive = true;
				}
				else
				{
					_hasExclusive = true;
				}

				if (inclusiveOnly && !tax.Inclusive)
				{
					continue;
				}

				if (!taxesToApply.ContainsKey(taxId))
				{
					taxesToApply.Add(taxId, new TaxableItemCollection(_stateVersion));
				}

				taxesToApply[taxId].Add(orderItem);
			}

			// Modifiers are handled after the parent so they receive its full taxIds set; the
			// recursion depth follows the modifier nesting.
			foreach (var modifier in orderItem.Modifiers)
			{
				DetermineTaxesToApply(modifier, destinationId, inclusiveOnly, taxIds, itemTaxIds, taxesToApply);
			}
		}

		/// <summary>
		/// Executes the tax calculation.
		/// </summary>
		/// <param name="updatePricesOnly">
		/// if true, will reset the prices to their original values.
		/// if true and the order has exclusive taxes, will recalc inclusive only.
		/// </param>
		public void Execute(bool updatePricesOnly = false)
		{
			var orderItems = _order.Entries.GetItems(GetItemOptions.Active).ToList();

			ResetTaxes(orderItems, updatePricesOnly);
			ResetTaxes(_order.Surcharges);

			// Deleted surcharges keep their cleared taxes and get no new ones.
			var orderSurcharges = _order.Surcharges.Where(i => !i.Deleted);

			// if the order is tax exempt, and we're not updating prices only, we're done.  
			// we still need to keep track of the tax ids in case a void was done so that taxes may still be applied when the user clicks the button again.
			// we should still flow through all order line item taxes in case we need to applicable taxes back
			if (_order.TaxExempt && !updatePricesOnly)
			{
				return;
			}

			var taxesToApply = new Dictionary<int, TaxableItemCollection>();
			// _hasExclusive is read before AppendOrderItemTaxes sets it in this run, so its value
			// comes from an earlier Execute. When it is true in a prices-only pass, item taxes are
			// not rebuilt.
			if (!updatePricesOnly || !_hasExclusive)
			{
				// we will recalc all taxes
				AppendOrderItemTaxes(orderItems, updatePricesOnly, taxesToApply);
			}

			// in this submit, calc surcharge by item
			AppendSurchargeTaxes(orderSurcharges, taxesToApply);

			bool compoundTaxExists = false;
			// do the calcs
			foreach (var taxToApply in taxesToApply)
			{
				var tax = _settings.Taxes[taxToApply.Key];
				// Compound taxes are skipped here and applied later in groups, after every simple
				// tax has been calculated.
				if (tax.CompoundTax)
				{
					compoundTaxExists = true;
					continue;
				}
				if (tax.ExemptionEnabled)
				{

					var itemGroup = _settings.ItemGroups.GetById(tax.ExemptionItemGroupId);
					// The exemption needs the pre-tax total to be strictly below the threshold.
					// For example, gross 10.80 with tax 0.80 gives 10.00, which is exempt only if
					// the threshold is above 10.00.
					bool orderAmountChecker = (_order.GrossSales - _order.Tax) < tax.ExemptionOrderAmount;
					// In this variant one active item from the group is enough; an unknown group
					// never grants the exemption.
					bool allItemsInTheOrderBelongToTheItemIdParameter = itemGroup != null && orderItems.Any(i => itemGroup.ItemIds.Contains(i.ItemId));
					if (orderAmountChecker && allItemsInTheOrderBelongToTheItemIdParameter)
						continue;
				}
				var calculator = _taxAmountCalculatorFactory.CreateTaxAmountCalculator(tax, _settings.Options.Location, 0.0m);

				// An inclusive tax is calculated one taxed entry at a time; an exclusive tax is
				// calculated over the whole collection at once.
				if (tax.Inclusive)
				{
					foreach (var taxedItem in taxToApply.Value.TaxedItems)
					{
						calculator.Calculate(tax, _order.Refund, new TaxableItemCollection(_stateVersion, taxedItem));
					}
				}
				else
				{

					calculator.Calculate(tax, _order.Refund, taxToApply.Value);
				}
			}
			// Entries are grouped by their exact set of compound tax ids, so each group is taxed
			// by one calculation. Entries that have no compound tax form a group with an empty
			// set, which is skipped.
			if (compoundTaxExists)
			{
				var compoundTaxes = new ItemsTaxesAssociationCollection42L(_settings, _stateVersion);
				compoundTaxes.Initialize(taxesToApply);
				var compoundTaxAmountCalculator = new CompoundTaxAmountCalculator();

				foreach (var compoundTaxSet in compoundTaxes.ItemsTaxesAssociations)
				{
					// Get the compound taxes to apply and their applicable items
					var orderTaxes = compoundTaxSet.CompoundTaxIds.Select(i => _settings.Taxes[i]).ToList();

					if (!orderTaxes.Any())
						continue;

					compoundTaxAmountCalculator.Calculate(orderTaxes, _order.Refund, compoundTaxSet.Items);
				}
			}

			// For locations that are using MenuItemLocation pricing , tax-exempted orders can contain items that were taxed based on different TaxId's(different MenuItemLocations)
			// When such such order is being opened and tax exemption is applied we should reset the order prices which .
			// If an order contains ONLY inclusive taxes its prices shouldn't be modified because otherwise their tax cannot be calculated correctly Trello #92j1P4NU
			// The InclusiveOnly method shouldn't reset prices so that the prices that were set by AddTaxes() are not reset to null
			if (_order.TaxExempt && _hasInclusive && !_hasExclusive)
			{
				foreach (var item in orderItems)
				{
					if (item.Taxes != null && item.Taxes.Any())
					{
						item.Price = item.OriginalPrice - item.Taxes.Sum(i => i.Amount);
						item.Taxes.Clear();
					}
				}
			}
		}

		/// <summary>
		/// Resets the line item taxes and, optionally, item amounts.
		/// This also recurses through the modifiers of the item.
		/// </summary>
		/// <param name="orderItems"></param>
		/// <param name="resetPrice"></param>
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
	/// <summary>
	/// Groups taxed entries that share the same set of compound tax ids.
	/// </summary>
	internal class ItemsTaxesAssociationCollection42L
	{
		private readonly ILocationSettings _settings;
		private readonly decimal _stateVersion;
		public List<ItemsTaxesAssociation42L> ItemsTaxesAssociations
		{
			get
			{
				return _itemsTaxesAssociations;
			}
		}
		List<ItemsTaxesAssociation42L> _itemsTaxesAssociations = new List<ItemsTaxesAssociation42L>();
		public ItemsTaxesAssociationCollection42L(ILocationSettings settings, decimal stateVersion)
		{
			_settings = settings;
			_stateVersion = stateVersion;
		}
		private void AddItemToAssoiatedTaxGroup(ITaxedItem item, IEnumerable<int> taxIdsForItem)
		{
			foreach (var associationGroup in _itemsTaxesAssociations)
			{
				// Two sets match when their counts are equal and nothing is left after Except.
				// With duplicate ids, [1,1] would still match [1,2], but the taxesToApply keys are
				// unique, so that does not happen.
				if (associationGroup.CompoundTaxIds.Count() == taxIdsForItem.Count() &&
					!associationGroup.CompoundTaxIds.Except(taxIdsForItem).Any())
				{
					associationGroup.Items.Add(item);

					return;
				}
			}
			var taxableCollection = new TaxableItemCollection(_stateVersion);
			taxableCollection.Add(item);
			// The first entry that has a new set of compound ids opens a new group.
			_itemsTaxesAssociations.Add(new ItemsTaxesAssociation42L() { CompoundTaxIds = taxIdsForItem, Items = taxableCollection });
		}
		private IEnumerable<int> FindCompoundTaxIdsForItem(ITaxedItem taxeItem, Dictionary<int, TaxableItemCollection> taxesToApply)
		{
			var compoundTaxesCollectionForItem = new List<int>();
			foreach (var taxToApply in taxesToApply)
			{
				if (!taxToApply.Value.TaxedItems.Contains(taxeItem))
					continue;
				var tax = _settings.Taxes[taxToApply.Key];
				if (tax.CompoundTax)
					compoundTaxesCollectionForItem.Add(tax.Id);
			}
			return compoundTaxesCollectionForItem;
		}
		public void Initialize(Dictionary<int, TaxableItemCollection> taxesToApply)
		{
			// GroupBy on GetId lets an entry that appears under several taxes be grouped only
			// once; the first instance found is the one kept.
			foreach (var item in taxesToApply.Values.SelectMany(i => i.TaxedItems).GroupBy(x => x.GetId()).Select(x => x.First()))
			{
				var compoundTaxesCollectionForItem = FindCompoundTaxIdsForItem(item, taxesToApply);
				AddItemToAssoiatedTaxGroup(item, compoundTaxesCollectionForItem);
			}
		}
	}
	internal struct ItemsTaxesAssociation42L
	{
		public IEnumerable<int> CompoundTaxIds { get; set; }
		public TaxableItemCollection Items { get; set; }
	}
}
