/*
 * Recalculates a point-of-sale order in place. It reprices included modifier substitutions,
 * applies and spreads donations, automatic combos, promotions, discounts and surcharges over the
 * order's items, then updates subtotal, tax, total, round-up donations and balance. Execute is the
 * only entry point and runs these steps in a fixed order. Most steps first zero or clear the
 * amounts left by a previous run before writing new ones, so running Execute again on the same
 * order recomputes rather than adds. Almost every branch is picked by comparing the state version
 * with thresholds. Rule checks go to the IState when one is supplied and otherwise to the
 * IOrderSettingsHelper working from the location settings.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using Syrator;
using Syrator.Collections.Generic;
using Pos.State.Exceptions;
using Pos.Settings;

#endregion

namespace Pos.State.Ordering.Calculation
{
    public class OrderCalculator
    {
        #region Fields

        /// <summary>
        /// When true, Execute neither auto-applies nor redistributes donations; promotions,
        /// discounts and surcharges still run.
        /// </summary>
        private readonly bool _isFutureOrder;
        private readonly Order _order;
        private readonly Party _party;
        /// <summary>
        /// Party size passed to the settings-based constructors. When a surcharge enforces party
        /// size, it is checked together with _party against the surcharge's minimum and maximum.
        /// </summary>
        private readonly decimal? _partySize;
        /// <summary>
        /// Passed on to the promotion and combo tasks, which receive it unchanged.
        /// </summary>
        private readonly DateTime _processTime;
        /// <summary>
        /// Business date stamped on new surcharges when no state is available. It keeps its default
        /// value with the state-based constructor.
        /// </summary>
        private readonly DateTime _businessDate;
        /// <summary>
        /// Optional callback that Execute runs after totals and round-up donations and before the
        /// balance update. It is skipped only in the 33.03 to 33.05 version band when
        /// CanRedistributeChange is false.
        /// </summary>
        private readonly Action _redistributeChangeAction;
        private readonly ILocationSettings _settings;
        /// <summary>
        /// Null when a settings-based constructor is used. Call sites that read it through ?. then
        /// fall back to _orderSettingsHelper with the location settings.
        /// </summary>
        private readonly IState _state;
        private readonly IOrderSettingsHelper _orderSettingsHelper;
        /// <summary>
        /// Compared with fixed thresholds throughout the class. Each threshold switches a rule, an
        /// id scheme or a step order on or off, so the same order can yield different results for
        /// different versions.
        /// </summary>
        private readonly decimal _stateVersion;

        #endregion

        #region Properties

        /// <summary>
        ///     Indicator whether the order calculator can auto combo combinations of items.
        /// </summary>
        public bool CanAutoCreateCombos { get; set; } = true;

        /// <summary>
        /// Determined whether the calculator can redistribute the change of the order.
        /// </summary>
        public bool CanRedistributeChange { get; set; } = true;

        /// <summary>Set by the state processor when voided items drop out; no calculation step reads it yet.</summary>
        public bool DoOverrideCoursing { get; set; }

        #endregion

        #region Constructors & Destructors

        /// <remarks>
        /// This method assumes that the order passed in has already been fully validated and will make no checks as to whether what it is doing is "correct" for any scenario.
        /// </remarks>
        /// <param name="redistributeChangeAction">
        ///     An additional task that will be executed while the order calculations are being executed,
        ///     before the balance of the order is updated.
        /// </param>
        public OrderCalculator(Order order, bool isFutureOrder, ILocationSettings settings, IState state, decimal stateVersion, DateTime processTime, Action redistributeChangeAction = null, Party party = null)
        {
            // Only the order and the state are checked here; settings may be null when this
            // constructor runs.
            if (order == null)
            {
                throw new ArgumentException("order");
            }
            _order = order;
            _isFutureOrder = isFutureOrder;
            _settings = settings;
            _state = state ?? throw new ArgumentException("state");
            _stateVersion = stateVersion;
            // Without an explicit party, the party is looked up in the state by the order's
            // PartyId. It drives the party-size checks on surcharges.
            _party = party ?? state.Parties.GetById(order.PartyId);
            _processTime = processTime;
            _redistributeChangeAction = redistributeChangeAction;
            // A fresh helper is created even though state checks are preferred. Some calls, such
            // as surcharge counting and item-group lookups, always go through the helper.
            _orderSettingsHelper = new OrderSettingsHelper();
        }

        /// <remarks>
        ///     Use this constructor when the settings are coming from other data in <paramref name="orderSettingsHelper" />.
        ///     This method assumes that the order passed in has already been fully validated and will make no checks as to whether what it is doing is "correct" for any scenario.
        /// </remarks>
        /// <param name="order">The Order that is currently in preview mode or pending.</param>
        /// <param name="redistributeChangeAction">
        ///     An additional task that will be executed while the order calculations are being executed,
        ///     before the balance of the order is updated.
        /// </param>
        /// <param name="partySize">
        ///     The size of the party.
        /// </param>
        public OrderCalculator(Order order, bool isFutureOrder, ILocationSettingsForOrderCalculationAndValidation locationSettingsForOrderCalculationAndValidation, DateTime processTime, IOrderSettingsHelper orderSettingsHelper, DateTime businessDate, Action redistributeChangeAction = null, decimal? partySize = null)
            : this(order, isFutureOrder, locationSettingsForOrderCalculationAndValidation.GetLocationSettings(), processTime, orderSettingsHelper, businessDate, redistributeChangeAction, partySize)
        {
        }

        /// <param name="order">The Order that is currently in preview mode or pending.</param>
        /// <param name="redistributeChangeAction">
        ///     An additional task that will be executed while the order calculations are being executed,
        ///     before the balance of the order is updated.
        /// </param>
        /// <param name="partySize">
        ///     The size of the party.
        /// </param>
        public OrderCalculator(Order order, bool isFutureOrder, ILocationSettings settings, DateTime processTime, IOrderSettingsHelper orderSettingsHelper, DateTime businessDate, Action redistributeChangeAction = null, decimal? partySize = null)
        {
            // There is no IState here, so _state stays null and every ?. check falls back to the
            // helper. _party also stays null, so party-size rules rely only on partySize.
            if (order == null)
            {
                throw new ArgumentException("order");
            }
            this._order = order;
            this._businessDate = businessDate;
            this._isFutureOrder = isFutureOrder;
            this._settings = settings;
            // A null helper is replaced by a default one so the fallback calls always have a
            // target.
            this._orderSettingsHelper = orderSettingsHelper ?? new OrderSettingsHelper();
            // The version is fixed at 50.0160. That is at or above every threshold compared in
            // this class, so each version-gated branch takes its highest-version form.
            this._stateVersion = 50.0160M;
            this._partySize = partySize;
            this._processTime = processTime;
            this._redistributeChangeAction = redistributeChangeAction;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs every calculation step in order and returns the items created by automatic combos,
        /// or an empty list when none were created. Order matters. Substitution prices must be set
        /// before any total is summed. Combos are created before promotions and discounts so that
        /// new items can receive them. Totals come before the round-up donation, which reads Total.
        /// The change callback runs before the balance update.
        /// </summary>
        public List<OrderItem> Execute()
        {
            var itemsOrderGenerated = new List<OrderItem>();

            // Repricing substitutions first means that discount, promotion and tax bases below all
            // see the updated modifier prices.
            if (_stateVersion >= 33.20M)
            {
                CalculatePricesForIncludedModifierSubstitutions(_order);
            }

            // Created up front, but run only after all reductions and surcharges are in place,
            // because tax depends on them.
            var taxCalculator = TaxCalculatorFactory.Instance.CreateOrderCalculator(_order, _settings, _stateVersion);

            // For versions below 31.5, inclusive taxes are run once with the flag set, before any
            // reduction is spread, whenever any configured tax is inclusive.
            if (_stateVersion < 31.5M)
            {
                if (_settings.Taxes.Values.Any(i => i.Inclusive))
                {
                    taxCalculator.Execute(true);
                }
            }

            // Future orders skip donation handling entirely, including the removal of
            // system-applied donations.
            if (!_isFutureOrder)
            {
                AutoApplyDonations();
            }

            // Combo creation can be turned off through CanAutoCreateCombos. Items it generates are
            // collected for the return value.
            if (_stateVersion >= 30.0M && CanAutoCreateCombos)
            {
                itemsOrderGenerated.AddRange(AutoCreateCombos());
            }

            // From version 20.0, discounts are reset before promotions are applied. Below 20.0 the
            // reset happens after promotions are redistributed (see the later block). Either way
            // it comes before RedistributeDiscounts.
            if (_stateVersion >= 20.0M)
            {
                ResetAllDiscounts();
            }

            AutoApplyPromotions();

            if (!_isFutureOrder)
            {
                // Donations are spread after promotions are auto-applied and before promotions are
                // redistributed.
                RedistributeDonations();
            }

            // Promotions are redistributed before discounts, and discounts before surcharges, so
            // each later step runs after the earlier ones have updated the order.
            RedistributePromotions();

            if (_stateVersion < 20.0M)
            {
                ResetAllDiscounts();
            }

            RedistributeDiscounts();

            // System-applied surcharges are removed and re-added before their amounts are
            // computed, so the count per surcharge is rebuilt on every run.
            AutoApplySurcharges();
            RedistributeSurcharges();

            // From 42.0070 the subtotal is computed before taxes and the total is then built on
            // that subtotal. Older versions run taxes first and let UpdateTotals compute
            // everything.
            if (_stateVersion >= 42.0070M)
            {
                _order.UpdateSubTotal(_stateVersion);
                taxCalculator.Execute();
                _order.UpdateTotalWithSubTotalAlreadyCalculated(_settings);
            }
            else
            {
                taxCalculator.Execute();
                _order.UpdateTotals(_stateVersion, _settings);
            }

            // Must follow the totals update because the round-up amount is derived from the order
            // total.
            CalculateRoundUpDonation();

            // Worked example: at 33.04 with CanRedistributeChange false, all three version tests
            // fail and the callback is skipped. At 33.05 or higher, or below 33.03, it runs
            // regardless of the flag.
            if (_redistributeChangeAction != null && (_stateVersion >= 33.05M || _stateVersion < 33.03M || (_stateVersion >= 33.03M && CanRedistributeChange)))
            {
                _redistributeChangeAction();
            }

            // The balance is updated last so that it includes any change the callback
            // redistributed.
            _order.UpdateBalance(_settings);

            return itemsOrderGenerated;
        }

        /// <summary>
        /// Rebuilds the system-applied donations. It drops the old ones and adds a zero-amount
        /// donation for each charity that is active, automatic or round-up, valid on the order's
        /// open day, date and time, and matched by the order's items. Amounts are filled in later
        /// by RedistributeDonations and CalculateRoundUpDonation.
        /// </summary>
        private void AutoApplyDonations()
        {
            // Ids are gathered first and removed in a second loop, so the donation collection is
            // not changed while it is being enumerated.
            var orderDonationIds = new IdList();
            foreach (var d in _order.Donations)
            {
                if (d.IsSystemApplied)
                {
                    orderDonationIds.Add(d.Id);
                }
            }

            foreach (var id in orderDonationIds)
            {
                _order.Donations.Remove(id);
            }

            foreach (var charity in _settings.Charities.Values)
            {
                // Deleted or inactive charities are skipped. So are charities that are neither
                // automatic nor round-up.
                if (charity.IsDeleted || !charity.IsActive) continue;

                if (!(charity.AutomaticallyApply || charity.RoundUp)) continue;

                // The day, date and time rules are all tested against the order's open time, not
                // the process time.
                if (!CharityHelper.IsDayValid(charity, _order.OpenTime)) continue;

                if (!CharityHelper.IsDateValid(charity, _order.OpenTime)) continue;

                if (!CharityHelper.IsTimeValid(charity, _order.OpenTime)) continue;

                // Child items are included, so a modifier whose item id is on a charity's list
                // also qualifies the charity.
                var orderItemIds = _order.GetItemIds(_stateVersion, includeDeleted: false, includeChildItems: true);
                // An empty charity item list means no restriction. A non-empty list requires at
                // least one match: with ItemIds {7, 9} and order item ids {3, 9}, the charity
                // applies; with {3, 4}, it is skipped.
                if (charity.ItemIds.Any() && charity.ItemIds.Any(i => orderItemIds.Any(j => j == i)) == false) continue;

                // A round-up charity is added only when its non-revenue item is on the order. That
                // item later carries the round-up amount.
                if (charity.RoundUp && _order.GetItemIds(_stateVersion, includeDeleted: false, includeChildItems: true).All(i => i != charity.NonRevenueItemId)) continue;

                var donation =
                    new OrderDonation
                    {
                        Amount = 0M,
                        CharityId = charity.Id,
                        Deleted = false,
                        IsSystemApplied = true,
                        Name = charity.Name,
                        OrderId = _order.Id,
                    };

                // Below 32.24 the id is the current donation count, so it can repeat an id still
                // held by a remaining donation. From 32.24 the order's NextUniqueId counter is
                // used and then advanced.
                if (_stateVersion < 32.24M)
                {
                    donation.Id = _order.Donations.Count;
                }
                else
                {
                    donation.Id = _order.NextUniqueId++;
                }

                _order.Donations.Add(donation);
            }
        }

        /// <summary>
        /// Delegates to AutoApplyPromotionsTask, which gets the calculator's order, settings,
        /// state, version, process time and helper.
        /// </summary>
        private void AutoApplyPromotions()
        {
            var task = new AutoApplyPromotionsTask(_order, _settings, _state, _stateVersion, _processTime, _orderSettingsHelper);
            task.Execute();
        }

        /// <summary>
        /// Rebuilds the promotion's discounted and required items from their order item ids and
        /// asks SeparateItems whether they still form a valid split. Missing or deleted items are
        /// left out, so a deleted item can make the split fail. Only OrderItem lookups are used, so
        /// modifier ids are dropped.
        /// </summary>
        public bool ValidatePromotionIsApplicableWithDeletedItem_OrderItemOnly(OrderPromotion orderPromotion, Promotion promotion)
        {
            var itemList = new List<PromotionItem>();
            foreach (var id in orderPromotion.OrderItemIds)
            {
                // Items are looked up with the fixed version 50.0160 rather than _stateVersion.
                var orderItem = _order.GetOrderItemById(id, 50.0160M);

                if (orderItem == null || orderItem.Deleted) continue;

                // The two flags mark the entry as a discounted item (true, false) or, in the next
                // loop, as a required item (false, true).
                var item = new PromotionItem(
                    orderItem.Id,
                    orderItem.ItemId,
                    orderItem.PriceWithModifiers,
                    true,
                    false);
                itemList.Add(item);
            }

            foreach (var id in orderPromotion.RequiredOrderItemIds)
            {
                var orderItem = _order.GetOrderItemById(id, 50.0160M);

                if (orderItem == null || orderItem.Deleted) continue;

                var item = new PromotionItem(
                    orderItem.Id,
                    orderItem.ItemId,
                    orderItem.PriceWithModifiers,
                    false,
                    true);
                itemList.Add(item);
            }
            // From 49.0280 the helper is used when there is no state. Below that, the state is
            // always used.
            if (_stateVersion >= 49.0280M)
            {
                IdList discountedItemIds;
                IdList requiredItemIds;

                return _state != null ?
                    _state.SeparateItems(itemList, promotion, out discountedItemIds, out requiredItemIds)
                    : _orderSettingsHelper.SeparateItems(itemList, promotion, out discountedItemIds, out requiredItemIds, _stateVersion, _settings.ItemGroups);
            }

            return _state.SeparateItems(itemList, promotion, out var discountedItemIds1, out var requiredItemIds1);
        }
        /// <summary>
        /// An entry counts as active when it is an OrderItem whose IsActive holds, or a modifier
        /// that is not deleted and whose parent entry exists and is not deleted. Null and any other
        /// entry type return false.
        /// </summary>
        private bool IsOrderEntryActive(OrderItemBase orderEntry)
        {
            if (orderEntry == null)
            {
                return false;
            }

            if (orderEntry is OrderItem && (orderEntry as OrderItem).IsActive())
            {
                return true;
            }
            else if (orderEntry is OrderItemModifier)
            {
                var modifier = orderEntry as OrderItemModifier;
                // Only the direct parent is checked. A deleted grandparent does not make a nested
                // modifier inactive here.
                var parentEntry = _order.GetOrderItemBaseById(modifier.ParentEntryId, 50.0160M);

                if (parentEntry != null && !parentEntry.Deleted && !modifier.Deleted)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Removes the live system-applied surcharges, then re-adds copies for each surcharge that
        /// either auto-applies and is valid for the order, or is the chosen delivery-zone
        /// surcharge. Copies are added until the count from GetOrderSurchargeCount is reached.
        /// Deleted system-applied surcharges are kept, and they stop the surcharge from being
        /// re-added.
        /// </summary>
        private void AutoApplySurcharges()
        {
            // Deleted system rows are left in place on purpose. The counting loop below treats
            // them as a sign that this surcharge must not come back.
            var orderSurchargeIds = new IdList();
            foreach (var d in _order.Surcharges)
            {
                if (d.IsSystemApplied && !d.Deleted)
                {
                    orderSurchargeIds.Add(d.Id);
                }
            }

            foreach (var id in orderSurchargeIds)
            {
                _order.Surcharges.Remove(id);
            }

            var surchargesForApply = _settings.Surcharges.Values.Where(i => !i.IsDeleted).ToList();

            // Only one delivery-zone surcharge can apply: the cheapest valid one, with ties broken
            // by name. With valid zone surcharges of 3.00 "B" and 3.00 "A", "A" is chosen.
            var firstSurcharge = surchargesForApply.Where(i => _state?.IsDeliveryZoneSurchargeValidForOrder(i, _order)
                 ?? _orderSettingsHelper.IsDeliveryZoneSurchargeValidForOrder(i, _order, _settings.Destinations)).OrderBy(i => i.Amount).ThenBy(i => i.Name).FirstOrDefault();

            foreach (var surcharge in surchargesForApply)
            {
                // From 48.0020, non-cash adjustment surcharges are never auto-added here.
                if (_stateVersion >= 48.0020M && surcharge?.Type is SurchargeType.NonCashAdjustment)
                {
                    continue;
                }

                bool surchargeValidForOrder;
                // Manually applied surcharges can still qualify through the delivery-zone rule
                // below.
                if (surcharge.AutomaticallyApply)
                {
                    surchargeValidForOrder = _state == null ?
                        _orderSettingsHelper.IsAutoAppliedSurchargeValidForOrder(surcharge, _order, _stateVersion, _businessDate, _settings.Options, _settings.Destinations)
                        : _state.IsAutoAppliedSurchargeValidForOrder(surcharge, _order);
                }
                else
                {
                    surchargeValidForOrder = false;
                }

                bool surchargeValidForDelivery = (firstSurcharge?.Id) == surcharge.Id;

                if (surchargeValidForOrder || surchargeValidForDelivery)
                {
                    // Each of the three bounds checks skips the surcharge. A surcharge that
                    // enforces party size is also skipped when neither a party nor a party size is
                    // known.
                    if (surcharge.EnforcePartySize)
                    {
                        // With minimum 6 and maximum 12, a party of 4 or of 14 is rejected, and a
                        // party of 8 passes.
                        if ((_party != null && _party.Size < surcharge.MinimumPartySize) || (_party != null && _party.Size > surcharge.MaximumPartySize))
                        {
                            continue;
                        }

                        if (_partySize != null && _partySize < surcharge.MinimumPartySize)
                        {
                            continue;
                        }

                        if (_partySize != null && _partySize > surcharge.MaximumPartySize)
                        {
                            continue;
                        }

                        if (_partySize == null && _party == null) continue;
                    }

                    var orderItemIds = new IdList();

                    // Also fills orderItemIds with the items the copies attach to when a surcharge
                    // is charged per item; the count can be larger than one.
                    var surchargeCount = _orderSettingsHelper.GetOrderSurchargeCount(surcharge, _order, ref orderItemIds, _stateVersion);

                    var index = 0;
                    // Counts the system-applied rows already present for this surcharge. From
                    // version 9.0, finding a deleted one sets index to the target count, so the
                    // while loop adds nothing. Below 9.0, deleted rows are just skipped.
                    foreach (var os in _order.Surcharges)
                    {
                        if (os.IsSystemApplied && os.SurchargeId == surcharge.Id)
                        {
                            if (os.Deleted)
                            {
                                if (_stateVersion < 9.0M)
                                {
                                    continue;
                                }

                                index = surchargeCount;
                                break;
                            }
                            index++;
                        }
                    }

                    // Worked example: with a count of 3 and one existing live row, index starts at
                    // 1 and two copies are added. They take orderItemIds[1] and orderItemIds[2]
                    // when items are linked.
                    while (index < surchargeCount)
                    {
                        // From 7.0 the id is one more than the highest surcharge id, or 1 when
                        // there are none. Below 7.0 it is the current count.
                        int id_ = _stateVersion >= 7.0M ? _order.Surcharges.Count == 0 ? 1 : _order.Surcharges.Max(i => i.Id) + 1 : _order.Surcharges.Count;

                        // Decides whether each copy is tied to an item. From 32.07, and below
                        // 32.00, this happens when the list has items. Between 32.00 and 32.07
                        // copies are never tied to an item.
                        var orderItemId = _stateVersion >= 32.00M ? _stateVersion >= 32.07M && orderItemIds.Any() : orderItemIds.Any();

                        var newOrderSurcharge = new OrderSurcharge
                                                {
                                                    Amount = 0M,
                                                    BusinessDate = _state?.BusinessDate ?? _businessDate,
                                                    Deleted = false,
                                                    EmployeeId = 0,
                                                    Id = id_,
                                                    IsSystemApplied = true,
                                                    Name = surcharge.Name,
                                                    OrderId = _order.Id,
                                                    OrderItemId = orderItemId ? orderItemIds[index] : 0,
                                                    SurchargeId = surcharge.Id,
                                                    Taxes = new OrderSurchargeTaxes(),
                                                };

                        // Each copy starts at amount 0. RedistributeSurcharges computes the
                        // amounts later.
                        _order.Surcharges.Add(newOrderSurcharge);

                        index++;
                    }
                }
            }
        }

        /// <summary>
        /// Delegates to CreateAutoCombosTask and returns the order items that it generated.
        /// </summary>
        private List<OrderItem> AutoCreateCombos()
        {
            var task = new CreateAutoCombosTask(_order, _processTime, _state, _settings, _stateVersion, _orderSettingsHelper);
            return task.Execute();
        }

        /// <summary>
        /// Computes the total amount of one order discount from the discountable value of its
        /// eligible live items, rounded to cents. The Comp type uses an entered amount, an entered
        /// percent or the configured rate. The NewPrice type uses the difference from the new
        /// price. Any other type yields zero.
        /// </summary>
        private decimal CalculateOrderDiscountValue(OrderDiscount orderDiscount, decimal stateVersion)
        {
            var itemsTotal = default(decimal);
            var discount = default(decimal);

            var discountSetting = _settings.Discounts.GetById(orderDiscount.DiscountId);

            var itemIds = GetOrderItemsForDiscount(orderDiscount);

            foreach (var id in itemIds)
            {
                var item = _order.GetOrderItemById(id, stateVersion);

                // Cleared, deleted or voided items add nothing to the base.
                if (item.Deleted || item.Cleared || item.Voided)
                {
                    continue;
                }

                // Passes false only for NewPrice discounts, so those measure the item value in a
                // different way from Comp discounts.
                var itemDiscountableValue = item.GetDiscountableValue(discountSetting.Type != DiscountType.NewPrice, stateVersion);

                itemsTotal = itemsTotal + itemDiscountableValue;
            }

            switch (discountSetting.Type)
            {
                case DiscountType.Comp:
                    if (discountSetting.MustEnterAmount)
                    {
                        // With an entered amount, the discount is the smaller of that amount and
                        // the items total. Entering 50.00 on 32.00 of items gives 32.00.
                        discount = Math.Min(itemsTotal, orderDiscount.MaxAmount);
                    }
                    else
                    {
                        // Worked example: items total 45.00 with rate 0.10 gives 4.50. A non-zero
                        // MaxAmount of 3.00 caps it at 3.00. A MaxAmount of zero means no cap.
                        if (discountSetting.MustEnterPercent)
                        {
                            discount = MoneyHelper.Round(itemsTotal * orderDiscount.Percent, RoundingMethod.Nearest, 2);
                        }
                        else
                        {
                            discount = MoneyHelper.Round(itemsTotal * discountSetting.Rate, RoundingMethod.Nearest, 2);
                        }
                        if (orderDiscount.MaxAmount != 0)
                        {
                            discount = Math.Min(discount, orderDiscount.MaxAmount);
                        }
                    }
                    break;
                case DiscountType.NewPrice:
                    // Example: items worth 12.00 with a new price of 9.00 give a discount of 3.00.
                    // A new price above the items total gives a negative value.
                    var newPrice = discountSetting.NewPrice;
                    discount = itemsTotal - newPrice;
                    break;
            }

            // Caps the discount at the configured maximum. With a maximum of 10.00, a discount of
            // 14.00 becomes 10.00 and 6.00 stays 6.00.
            if (discountSetting.EnforceMaximumAmount)
            {
                var targetAmount = Math.Min(discount, discountSetting.MaximumAmount);

                if (discount.CompareTo(targetAmount) > 0)
                {
                    discount = targetAmount;
                }
            }

            return MoneyHelper.Round(discount, RoundingMethod.Nearest, 2);
        }

        /// <summary>
        /// Computes a donation as the charity's percent of the discountable value of its eligible
        /// live items, rounded to cents. Example: 20.00 of items at 5 percent gives 1.00. Items
        /// whose catalog ids are in exclusiveItemIds are left out.
        /// </summary>
        private decimal CalculateOrderDonationValue(OrderDonation orderDonation, decimal stateVersion, IdList exclusiveItemIds = null)
        {
            var charity = _settings.Charities.GetById(orderDonation.CharityId);

            // The percent is divided by 100 here, unlike the discount rate, which is used as a
            // plain multiplier.
            var itemTotal =
                MoneyHelper.Round(
                                    GetOrderItemsForDonation(orderDonation, exclusiveItemIds)
                                        .Select(orderItemId => _order.GetOrderItemById(orderItemId, stateVersion))
                                        .Where(orderItem => !orderItem.Deleted && !orderItem.Cleared && !orderItem.Voided)
                                        .Select(orderItem => orderItem.GetDiscountableValue(true, stateVersion))
                                        .Aggregate(0M, (sum, next) => sum + next) * (charity.Percent / 100M)
                                    , RoundingMethod.Nearest, 2);

            return MoneyHelper.Round(itemTotal, RoundingMethod.Nearest, 2);
        }

        /// <summary>
        /// Computes one surcharge row's amount. Fixed surcharges use the configured or entered
        /// amount, optionally times the item count. Percentage surcharges use a percent of the live
        /// items' discountable value. Per-item percentages use either all items or the linked item.
        /// A method not handled here yields zero.
        /// </summary>
        private decimal CalculateOrderSurchargeValue(OrderSurcharge orderSurcharge, decimal stateVersion)
        {
            var itemsTotal = default(decimal);
            var surchargeAmount = default(decimal);

            // Active items are sorted by price, highest first. Only their count and ids are used
            // below.
            var itemIds = _order.GetActiveItems().OrderByDescending(i => i.Price).Select(i => i.Id).ToArray();
            var surcharge = _settings.Surcharges.GetById(orderSurcharge.SurchargeId);

            switch (surcharge.Method)
            {
                case SurchargeMethod.Fixed:
                case SurchargeMethod.FixedPerItem:
                    if (surcharge.Prompt)
                    {
                        // Prompted surcharges take the amount the user entered on the row, not the
                        // configured amount.
                        surchargeAmount = orderSurcharge.UserAmount;
                    }
                    else
                    {
                        surchargeAmount = surcharge.Amount;
                    }
                    // From 32.00 a fixed per-item surcharge is multiplied by the active item
                    // count: 0.50 on 4 items gives 2.00. From 32.07 this applies only to a row not
                    // tied to an item; a tied row keeps the single amount.
                    if (surcharge.Method == SurchargeMethod.FixedPerItem && _stateVersion >= 32.00M)
                    {
                        if (_stateVersion < 32.07M || orderSurcharge.OrderItemId == 0)
                        {
                            surchargeAmount *= itemIds.Length;
                        }
                    }
                    break;
                case SurchargeMethod.Percentage:
                    // From 48.0010, a percentage non-cash adjustment takes its entered amount
                    // directly, with no percent calculation.
                    if (_stateVersion >= 48.0010M && surcharge.Type == SurchargeType.NonCashAdjustment)
                    {
                        surchargeAmount = orderSurcharge.UserAmount;
                        break;
                    }

                    foreach (var itemId in itemIds)
                    {
                        var item = _order.GetOrderItemById(itemId, stateVersion);

                        if (item.Deleted || item.Cleared || item.Voided)
                        {
                            continue;
                        }

                        itemsTotal += item.GetDiscountableValue(true, stateVersion);
                    }

                    // The amount is a percent: 40.00 of items at 15 gives 6.00, after rounding to
                    // cents.
                    if (surcharge.Prompt)
                    {
                        surchargeAmount = MoneyHelper.Round(itemsTotal * (orderSurcharge.UserAmount / 100M), RoundingMethod.Nearest, 2);
                    }
                    else
                    {
                        surchargeAmount = MoneyHelper.Round(itemsTotal * (surcharge.Amount / 100M), RoundingMethod.Nearest, 2);
                    }
                    break;
                case SurchargeMethod.PercentagePerItem:
                    // Uses every active item when the surcharge does not limit items, or always
                    // between 32.00 and 32.07. Otherwise only the row's linked item counts, and a
                    // missing or inactive linked item gives zero.
                    if (_stateVersion >= 32.00M && (_stateVersion < 32.07M || !surcharge.LimitItems))
                    {
                        itemsTotal = itemIds.Sum(i => _order.GetOrderItemById(i, stateVersion).GetDiscountableValue(true, stateVersion));
                    }
                    else
                    {
                        var surchargeItem = _order.GetOrderItemById(orderSurcharge.OrderItemId, stateVersion);

                        if (surchargeItem != null && !surchargeItem.Deleted && !surchargeItem.Cleared && !surchargeItem.Voided)
                        {
                            itemsTotal = surchargeItem.GetDiscountableValue(true, stateVersion);
                        }
                    }

                    if (surcharge.Prompt)
                    {
                        surchargeAmount = MoneyHelper.Round(itemsTotal * (orderSurcharge.UserAmount / 100M), RoundingMethod.Nearest, 2);
                    }
                    else
                    {
                        surchargeAmount = MoneyHelper.Round(itemsTotal * (surcharge.Amount / 100M), RoundingMethod.Nearest, 2);
                    }
                    break;
            }

            return surchargeAmount;
        }

        /// <summary>
        /// Walks an item and its live modifiers depth-first. ItemHelper reports each included
        /// substitution with a running count. Once that count goes past the item's free
        /// substitution limit, the substitute gets its own catalog price.
        /// </summary>
        private void CalculatePricesForIncludedModifierSubstitutions(OrderItemBase orderItem)
        {
            var itemHelper = new ItemHelper(_settings);
            // A missing item setting or a null limit returns at once, so that entry's modifiers
            // are not visited either.
            var freeSubLimit = _settings.Items.GetById(orderItem.ItemId)?.FreeModifierSubstitutionLimit;

            if (freeSubLimit == null)
            {
                return;
            }

            // Example with a limit of 2: the first and second substitutions keep their price, and
            // the third gets priced from its item. The price uses the order's destination and open
            // time.
            Action<OrderItemModifier, int> modifierSubRecalculation = (subModifier, includedModifiersSubstitutionCount) =>
            {
                if (includedModifiersSubstitutionCount <= freeSubLimit)
                {
                    return;
                }

                var item = _settings.Items.GetById(subModifier.ItemId);
                subModifier.Price = itemHelper.GetItemPrice(item, _order.DestinationId, _order.OpenTime, _stateVersion);
            };

            itemHelper.CalculateIncludedModifierSubstitutions(orderItem, modifierSubRecalculation, _stateVersion);

            // The deleted modifiers are skipped and not recursed into.
            var includedModifiers = orderItem.Modifiers.Where(x => !x.Deleted).ToList();
            foreach (var modifier in includedModifiers)
            {
                CalculatePricesForIncludedModifierSubstitutions(modifier);
            }
        }

        /// <summary>
        /// Starts the substitution repricing from every active top-level item of the order.
        /// </summary>
        private void CalculatePricesForIncludedModifierSubstitutions(Order order)
        {
            var allItems = order.GetActiveItems();
            foreach (var item in allItems)
            {
                CalculatePricesForIncludedModifierSubstitutions(item);
            }
        }

        /// <summary>
        /// Sets the round-up donation amounts so that the order total reaches the next whole
        /// dollar. The amount is spread evenly over all round-up donations that have a matching
        /// item. An order that has already been closed keeps the existing item prices.
        /// </summary>
        private void CalculateRoundUpDonation()
        {
            var donationItemTuples = GetRoundUpDonationItemTuples();

            // The current donation item prices are subtracted first, so an earlier round-up does
            // not feed into the new one. With a total of 12.30 including a 0.70 donation item, the
            // base is 11.60 and the new round-up is 0.40.
            var items = DistributeAmount(DifferenceToNextDollar(_order.Total - donationItemTuples.Sum(i => i.Item2.Price)), donationItemTuples.Count);

            for (var i = 0; i < donationItemTuples.Count; i++)
            {
                // Only before the first close are item prices rewritten. After closing, each
                // donation amount is copied from its item price.
                if (_order.FirstCloseTime == DateTime.MinValue)
                {
                    donationItemTuples[i].Item2.Price = items[i];
                    donationItemTuples[i].Item1.Amount = items[i];
                }
                else
                {
                    donationItemTuples[i].Item1.Amount = donationItemTuples[i].Item2.Price;
                }

                var itemDonation = new OrderItemDonation(donationItemTuples[i].Item2.Donations.Count, _order.Id, donationItemTuples[i].Item1.Id, donationItemTuples[i].Item1.CharityId, donationItemTuples[i].Item2.Id, donationItemTuples[i].Item1.Amount);

                // Each donation item keeps exactly one item donation. Its id is the count before
                // clearing.
                donationItemTuples[i].Item2.Donations.Clear();

                donationItemTuples[i].Item2.Donations.Add(itemDonation);

                // Totals are updated after each pair so that the order total includes every new
                // donation price.
                _order.UpdateTotals(_stateVersion, _settings);
            }
        }

        /// <summary>
        /// Example: 12.30 gives 0.70. A whole amount such as 12.00 gives 1.00, not zero, so a
        /// round-up is always at least one cent.
        /// </summary>
        private static decimal DifferenceToNextDollar(decimal amount)
        {
            var result = Math.Ceiling(amount) - amount;

            return result == 0 ? 1.00M : result;
        }

        /// <summary>
        /// Splits a total into divider parts rounded to cents, with the remainder carried forward
        /// so the parts sum to the total. With 1.00 over 3, Math.Round rounds half to even and
        /// gives 0.33, 0.34, 0.33. A divider of zero returns an empty list.
        /// </summary>
        private static List<decimal> DistributeAmount(decimal total, int divider)
        {
            var result = new List<decimal>();
            while (divider > 0)
            {
                var i = Math.Round((total / divider), 2);
                result.Add(i);
                total = total - i;
                divider--;
            }

            return result;
        }

        /// <summary>
        /// Spreads one order discount over its eligible live items in proportion to their
        /// discountable value. Each item gets an item discount, and the order discount's amount is
        /// set to the distributed total.
        /// </summary>
        private void DistributeDiscountToItems(OrderDiscount orderDiscount)
        {
            var totalToApply = CalculateOrderDiscountValue(orderDiscount, _stateVersion);
            // From 11.0 the amount is always zeroed. Older versions keep a previous amount when
            // the new value is zero.
            if (totalToApply != 0 || _stateVersion >= 11.0M)
            {
                orderDiscount.Amount = 0M;
            }

            if (totalToApply == 0)
            {
                return;
            }

            var discount = _settings.Discounts.GetById(orderDiscount.DiscountId);

            // Only Comp and NewPrice discounts distribute a value. Other types fall through with a
            // zero total.
            switch (discount.Type)
            {
                case DiscountType.Comp:
                case DiscountType.NewPrice:
                    break;
                default:
                    totalToApply = 0M;
                    break;
            }

            // GetOrderItemsForDiscount is evaluated again here. The Select/Where chain is
            // re-enumerated by Sum and Allocate, which re-runs the lookups.
            var items = GetOrderItemsForDiscount(orderDiscount).Select(i => _order.GetOrderItemById(i, _stateVersion)).Where(i => !i.Cleared && !i.Deleted && !i.Voided);
            var totalItemValue = items.Sum(i => i.GetDiscountableValue(discount.Type != DiscountType.NewPrice, _stateVersion));

            // In versions from 38.0320 below 39.0, and from 39.0010, the discount is limited to
            // the items' value: 25.00 on 18.00 of items distributes 18.00.
            if (_stateVersion >= 38.0320M &&
                _stateVersion < 39.0000M
                || _stateVersion >= 39.0010M)
            {
                if (totalToApply > totalItemValue)
                {
                    totalToApply = totalItemValue;
                }
            }

            if (totalItemValue != 0)
            {
                // Each item's share is its fraction of the total value: 3.00 over items of 10.00
                // and 20.00 gives 1.00 and 2.00. Existing item discounts for this order discount
                // are reused; otherwise new ones are created with the current item discount count
                // as id.
                items.Allocate(
                                totalToApply,
                                i => (i.GetDiscountableValue(discount.Type != DiscountType.NewPrice, _stateVersion) / totalItemValue) * totalToApply,
                                (i, a) =>
                                {
                                    var itemDiscount = i.Discounts.GetByOrderDiscountId(orderDiscount.Id);

                                    if (itemDiscount == null)
                                    {
                                        itemDiscount = new OrderItemDiscount(i.Discounts.Count,
                                                                                    _order.Id,
                                                                                    orderDiscount.Id,
                                                                                    discount.Id,
                                                                                    i.Id,
                                                                                    0M);

                                        i.Discounts.Add(itemDiscount);
                                    }

                                    itemDiscount.Amount = a;
                                }
                            );

                // Set only when some item value exists. Otherwise the amount stays at the zero
                // written above.
                orderDiscount.Amount = totalToApply;
            }
        }

        /// <summary>
        /// Spreads one donation over its eligible live items in proportion to their discountable
        /// value. Items whose catalog ids are already claimed in exclusiveItemIds are skipped.
        /// </summary>
        private void DistributeDonationToItems(OrderDonation orderDonation, IdList exclusiveItemIds = null)
        {
            if (exclusiveItemIds == null)
            {
                exclusiveItemIds = new IdList();
            }

            // A zero amount returns before the donation amount is touched. ResetAllDonations has
            // already zeroed it.
            var totalToApply = CalculateOrderDonationValue(orderDonation, _stateVersion, exclusiveItemIds);

            if (totalToApply == 0M)
            {
                return;
            }

            var charity = _settings.Charities.GetById(orderDonation.CharityId);

            orderDonation.Amount = 0M;

            // Exclusions are applied in this filter and not in the item lookup. The match is on
            // the catalog ItemId, as in CalculateOrderDonationValue.
            var items = GetOrderItemsForDonation(orderDonation).Select(i => _order.GetOrderItemById(i, _stateVersion)).Where(
                                                                                                                            i =>
                                                                                                                            !i.Cleared && !i.Deleted && !i.Voided &&
                                                                                                                            !exclusiveItemIds.Any(j => j == i.ItemId));
            var totalItemValue = items.Sum(i => i.GetDiscountableValue(true, _stateVersion));
            if (totalItemValue != 0)
            {
                // Example: a donation of 1.00 over items of 15.00 and 5.00 gives 0.75 and 0.25.
                // One item donation per item is created or reused.
                items.Allocate(totalToApply,
                                        i => (i.GetDiscountableValue(true, _stateVersion) / totalItemValue) * totalToApply,
                                        (i, a) =>
                                        {
                                            var itemDonation = i.Donations.GetByOrderDonationId(orderDonation.Id);

                                            if (itemDonation == null)
                                            {
                                                itemDonation = new OrderItemDonation(i.Donations.Count,
                                                                                            _order.Id,
                                                                                            orderDonation.Id,
                                                                                            charity.Id,
                                                                                            i.Id,
                                                                                            0M);

                                                i.Donations.Add(itemDonation);
                                            }

                                            itemDonation.Amount = a;
                                        }
                    );

                orderDonation.Amount = totalToApply;
            }
        }

        /// <summary>
        /// Applies a gift card promotion to the order's eligible gift card entries. Each card gets
        /// at most its price until the promotion value is used up, and each card's DiscountedPrice
        /// is lowered by its share. Promotions of other types distribute nothing here, because the
        /// remaining amount starts at zero.
        /// </summary>
        private void DistributePromotionToGiftCards(OrderPromotion orderPromotion)
        {
            var promotion = _settings.Promotions.GetById(orderPromotion.PromotionId);
            var items = GetOrderItemsForPromotion(orderPromotion);

            var totalToApply = _state?.CalculateOrderPromotionValue(_order, orderPromotion) ?? _orderSettingsHelper.CalculateOrderPromotionValue(_order, orderPromotion, _stateVersion, _settings);

            // From 10.0 the amount is always zeroed before recalculation. Older versions keep it
            // when the new value is zero.
            if (totalToApply != 0 || _stateVersion >= 10.0M)
            {
                orderPromotion.Amount = 0M;
            }

            if (totalToApply == 0)
            {
                return;
            }

            var remainingToApply = 0M;
            var lastOrderItemPromotion = default(OrderItemPromotion);

            if (promotion.Type == PromotionType.GiftCard)
            {
                remainingToApply = totalToApply;
            }

            var amountToApply = remainingToApply;

            // Only gift cards valid for this promotion, as judged by the state or the helper, take
            // part.
            var giftCardItems = items.GiftCardItems.Where(i => _state?.IsPromotionValidForItem(promotion, i, _order) ?? _orderSettingsHelper.IsPromotionValidForItem(promotion, i, _order, false, _stateVersion, _settings.Options));
            var totalItemValue = giftCardItems.Sum(i => i.Price);
            if (totalItemValue != 0)
            {
                // Each card's share is its price, capped by what is still left; the callback
                // lowers remainingToApply. Example: 30.00 over cards of 25.00 and 10.00 gives
                // 25.00, then 5.00.
                giftCardItems.Allocate(
                                        amountToApply,
                                        i =>
                                        {
                                            var applyTo = 0M;

                                            var itemPrice = i.Price;

                                            if (itemPrice > remainingToApply)
                                            {
                                                applyTo = remainingToApply;
                                            }
                                            else
                                            {
                                                applyTo = itemPrice;
                                            }

                                            return applyTo;
                                        },
                                        (i, a) =>
                                            {
                                                var itemPromotion = i.Promotions.GetByOrderPromotionId(orderPromotion.Id);

                                                if (itemPromotion == null)
                                                {
                                                    itemPromotion = new OrderItemPromotion(i.Promotions.Count,
                                                                                            _order.Id,
                                                                                            orderPromotion.Id,
                                                                                            promotion.Id,
                                                                                            i.Id,
                                                                                            0M,
                                                                                            false,
                                                                                            _stateVersion >= 49.0005M ? promotion.Priority : (ushort)0 );

                                                    i.Promotions.Add(itemPromotion);
                                                }

                                                // Amount is zeroed before being set, then subtracted
                                                // from DiscountedPrice. ResetAllPromotions adds it
                                                // back before the next run.
                                                itemPromotion.Amount = 0M;
                                                itemPromotion.Amount = a;

                                                i.DiscountedPrice -= itemPromotion.Amount;

                                                orderPromotion.Amount += a;

                                                remainingToApply -= a;

                                                lastOrderItemPromotion = itemPromotion;
                                            }
                                    );

                // Overwrites the per-call sum with the full value planned for distribution.
                orderPromotion.Amount = amountToApply;
            }

            // Any undistributed remainder goes onto the last item promotion, so the item amounts
            // add up to the promotion total.
            if (remainingToApply > 0M && lastOrderItemPromotion != null)
            {
                orderPromotion.Amount += remainingToApply;
                lastOrderItemPromotion.Amount += remainingToApply;
            }
        }

        /// <summary>
        /// Distributes a Bogo, Coupon or order-reduction promotion over its valid items and, from
        /// 33.18, over matching modifiers. Shares are in proportion to discountable value. The
        /// required items then get zero-amount marker promotions. Version gates decide the
        /// rejection of negative values, the Bogo validity checks, item limits and the id scheme.
        /// </summary>
        private void DistributePromotionToItems(OrderPromotion orderPromotion)
        {
            var promotion = _settings.Promotions.GetById(orderPromotion.PromotionId);
            if(promotion == null)
            {
                return;
            }
            var items = GetOrderItemsForPromotion(orderPromotion);

            var totalToApply = _state?.CalculateOrderPromotionValue(_order, orderPromotion) ?? _orderSettingsHelper.CalculateOrderPromotionValue(_order, orderPromotion, _stateVersion, _settings);

            if (totalToApply != 0 || _stateVersion >= 10.0M)
            {
                orderPromotion.Amount = 0M;
            }

            if (totalToApply == 0)
            {
                return;
            }

            // From 49.0160 a negative promotion value is dropped. From 49.0270, Bogo promotions
            // are exempt from this rule.
            if (_stateVersion < 49.0270M || promotion.Type != PromotionType.Bogo)
            {
                if (_stateVersion >= 49.0160M && totalToApply < 0)
                {
                    return;
                }
            }

            // From 49.0250, a Bogo whose selected items no longer form a valid split gets nothing.
            // From 49.0270 the check also accepts modifiers.
            if (_stateVersion >= 49.0250M && promotion is BogoPromotion)
            {
                if (_stateVersion >= 49.0270M)
                {
                    if(!ValidateItemSelectedPromotion(orderPromotion, promotion))
                    {
                        return;
                    }
                }
                else if(!ValidatePromotionIsApplicableWithDeletedItem_OrderItemOnly(orderPromotion, promotion))
                {
                    return;
                }
            }
            
            // Gift card and other types keep zero here, so they allocate nothing.
            var totalToApply1 = 0M;
            switch (promotion.Type)
            {
                case PromotionType.Bogo:
                case PromotionType.Coupon:
                case PromotionType.OrderReduction:
                    totalToApply1 = totalToApply;
                    break;
            }

            var lastOrderItemPromotion = default(OrderItemPromotion);

            var remainingToApply = totalToApply1;

            var tmpItems = items.Items.Where(i => _state?.IsPromotionValidForItem(promotion, i, _order) ?? _orderSettingsHelper.IsPromotionValidForItem(promotion, i, _order, false, _stateVersion, _settings.Options)).ToList();


            List<OrderItemModifier> modifiers = new List<OrderItemModifier>();

            // From 33.18, live modifiers at any depth under active items are included when their
            // ids are in the promotion's selected items.
            if (_stateVersion >= 33.18M)
            {
                var fromItems = _order.GetActiveItems().SelectMany(x => x.Modifiers).Traverse(y => y.Modifiers);
                var validModifier = fromItems.Where(m => !m.Deleted && orderPromotion.OrderItemIds.Contains(m.Id)).ToList();
                modifiers.AddRange(validModifier);
            }
            // In versions from 25.0 below 30.0, and from 30.3, candidates are limited to the
            // promotion's selected and required items whenever such ids exist.
            if (_stateVersion >= 25.0M
                && _stateVersion < 30.0M
                || _stateVersion >= 30.3M)
            {
                if (orderPromotion.OrderItemIds.Count > 0 || orderPromotion.RequiredOrderItemIds.Count > 0)
                {
                    var ids = Enumerable.ToHashSet(orderPromotion.OrderItemIds.Concat(orderPromotion.RequiredOrderItemIds));
                    tmpItems.RemoveAll(i => !ids.Contains(i.Id));
                }
            }

            var totalItemValue =
                tmpItems
                    .Where(i => _state?.IsPromotionValidForItem(promotion, i, _order) ?? _orderSettingsHelper.IsPromotionValidForItem(promotion, i, _order, false, _stateVersion, _settings.Options))
                    .Sum(i => i.GetDiscountableValue(true, _stateVersion));
            // Modifiers add their own Price to the base. Their share later uses
            // PriceWithModifiers.
            if (_stateVersion >= 33.18M)
            {
                totalItemValue = totalItemValue + modifiers
                    .Where(i => _state?.IsPromotionValidForItem(promotion, i, _order) ?? _orderSettingsHelper.IsPromotionValidForItem(promotion, i, _order, false, _stateVersion, _settings.Options))
                    .Sum(i => i.Price);
            }

            if (promotion is CouponPromotion)
            {
                var promo = promotion as CouponPromotion;

                if(_stateVersion >= 49.0100M)
                {
                    // From 49.0100 each discounted item group keeps only its first Limit matching
                    // items in list order. With a limit of 2 and three matching items, the third
                    // is removed. A limit of zero means no cap. From 50.0110, deleted groups are
                    // ignored.
                    foreach(var discountedItemGroup in promo.DiscountedItemGroups)
                    {
                        if(_stateVersion >= 50.0110M && discountedItemGroup.IsDeleted)
                        {
                            continue;
                        }
                        var limit = discountedItemGroup.Limit;
                        var discountedItemGroupItems = discountedItemGroup.GetEligibleItemIds(_settings.ItemGroups);
                        var itemsOfDiscountedItemGroup = tmpItems.Where(i => discountedItemGroupItems.Contains(i.ItemId)).ToList();

                        if(limit > 0 && itemsOfDiscountedItemGroup.Count() > limit)
                        {
                            foreach (var item in tmpItems.Where(i => discountedItemGroupItems.Contains(i.ItemId)).Where((item, index) => index >= limit).ToList())
                                tmpItems.Remove(item);
                        }
                    }
                }
                else
                {
                    // Older versions cap the whole list at DiscountedItemLimit and keep the
                    // leading items.
                    if (promo.DiscountedItemLimit > 0 && tmpItems.Count() > promo.DiscountedItemLimit)
                    {
                        tmpItems.RemoveRange(promo.DiscountedItemLimit, tmpItems.Count() - promo.DiscountedItemLimit);
                    }
                }
            }

            if (totalItemValue != 0)
            {
                // Below 33.18 only items share the value, and item promotion ids are the item's
                // promotion count.
                if (_stateVersion < 33.18M)
                {
                    tmpItems.Allocate(
                                        totalToApply1,
                                        i =>
                                        {
                                            var denominator = totalItemValue == 0 ? 1M : i.GetDiscountableValue(true, _stateVersion) / totalItemValue;
                                            return totalToApply1 * denominator;
                                        },
                                        (i, a) =>
                                        {
                                            var itemPromotion = i.Promotions.GetByOrderPromotionId(orderPromotion.Id);

                                            if (itemPromotion == null)
                                            {
                                                itemPromotion = new OrderItemPromotion(i.Promotions.Count,
                                                                                            _order.Id,
                                                                                            orderPromotion.Id,
                                                                                            promotion.Id,
                                                                                            i.Id,
                                                                                            0M,
                                                                                            false,
                                                                                            _stateVersion >= 49.0005M ? promotion.Priority : (ushort)0);

                                                i.Promotions.Add(itemPromotion);
                                            }

                                            itemPromotion.Amount = a;

                                            remainingToApply -= a;

                                            lastOrderItemPromotion = itemPromotion;
                                        }
                                                           );
                }
                else
                {
                    var things = new List<IPromotionRelatedItem>();
                    things.AddRange(tmpItems);
                    things.AddRange(modifiers);

                    things.Allocate(
                                        totalToApply1,
                                        i =>
                                        {
                                            var amount = i.Type == OrderEntryType.Item ? ((OrderItem)i).GetDiscountableValue(true, _stateVersion) : i.PriceWithModifiers;
                                            var denominator = totalItemValue == 0 ? 1M : amount / totalItemValue;
                                            return totalToApply1 * denominator;
                                        },
                                        (i, a) =>
                                        {
                                            var itemPromotion = i.Promotions.GetByOrderPromotionId(orderPromotion.Id);
                                            // In versions below 38.0350, from 38.1000 below
                                            // 38.1170, and from 39.0000 below 39.0630, the id is
                                            // the entry's promotion count. Otherwise the order's
                                            // next unique id is used.
                                            var maxId = (_stateVersion < 38.0350M
                                                        ||
                                                         (_stateVersion >= 38.1000M
                                                    &&
                                                         _stateVersion < 38.1170M) || (_stateVersion >= 39.0000M && _stateVersion < 39.0630M))
                                                            ? i.Promotions.Count : _order.CalculateNextUniqueId(_stateVersion);
                                            if (itemPromotion == null)
                                            {
                                                itemPromotion = new OrderItemPromotion(maxId,
                                                                                        _order.Id,
                                                                                        orderPromotion.Id,
                                                                                        promotion.Id,
                                                                                        i.Id,
                                                                                        0M,
                                                                                        false,
                                                                                        _stateVersion >= 49.0005M ? promotion.Priority : (ushort) 0);

                                                i.Promotions.Add(itemPromotion);
                                            }

                                            itemPromotion.Amount = a;

                                            remainingToApply -= a;

                                            lastOrderItemPromotion = itemPromotion;
                                        }
                        );
                }
                
                orderPromotion.Amount = totalToApply1;
            }

            // Any undistributed remainder goes onto the last item promotion written.
            if (remainingToApply > 0M && lastOrderItemPromotion != null)
            {
                orderPromotion.Amount += remainingToApply;
                lastOrderItemPromotion.Amount += remainingToApply;
            }

            // With no item value, versions from 30.6, and from 26.0 below 30.0, stop before
            // marking the required items.
            if (totalItemValue == 0)
            {
                if (30.6M <= _stateVersion
                    || (26.0M <= _stateVersion
                        && _stateVersion < 30.0M))
                {
                    return;
                }
            }

            // Order reductions mark required items only from 32.01, or from 31.95 below 32.00.
            // Bogo and coupon promotions always do.
            if (promotion.Type == PromotionType.Bogo ||
                promotion.Type == PromotionType.Coupon ||
                (promotion.Type == PromotionType.OrderReduction &&
                 (_stateVersion >= 32.01M
                  || (_stateVersion >= 31.95M && _stateVersion < 32.00M))))
            {
                // Required items get a zero-amount promotion flagged true. That ties them to the
                // promotion without taking any value.
                foreach (var id in orderPromotion.RequiredOrderItemIds)
                {
                    if (_stateVersion < 33.18M)
                    {
                        var orderItem = _order.GetOrderItemById(id, _stateVersion);
                        if (orderItem == null || orderItem.Cleared || orderItem.Deleted || orderItem.Voided)
                        {
                            continue;
                        }
                        var itemPromotion = orderItem.Promotions.GetByOrderPromotionId(
                            orderPromotion.Id);

                        if (itemPromotion == null)
                        {
                            itemPromotion = new OrderItemPromotion(orderItem.Promotions.Count,
                                _order.Id,
                                orderPromotion.Id,
                                promotion.Id,
                                orderItem.Id,
                                0M,
                                true,
                                (ushort)0);

                            orderItem.Promotions.Add(itemPromotion);
                        }
                    }
                    else
                    {
                        // From 33.18, required entries may be modifiers. Only item entries are
                        // checked for voided and cleared.
                        var orderItem = _order.GetOrderEntryById(id, _stateVersion) as IPromotionRelatedItem;
                        if (orderItem == null || orderItem.Deleted)
                        {
                            continue;
                        }

                        if (orderItem.Type == OrderEntryType.Item
                            && (((OrderItem)orderItem).Voided || ((OrderItem)orderItem).Cleared))
                        {
                            continue;
                        }

                        var itemPromotion = orderItem.Promotions.GetByOrderPromotionId(
                            orderPromotion.Id);
                        var totalItems = orderItem.Promotions.Count;
                        if (itemPromotion == null)
                        {
                            itemPromotion = new OrderItemPromotion(totalItems,
                                _order.Id,
                                orderPromotion.Id,
                                promotion.Id,
                                orderItem.Id,
                                0M,
                                true,
                                _stateVersion >= 49.0005M ? promotion.Priority : (ushort)0);

                            orderItem.Promotions.Add(itemPromotion);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Below 8.0 discounts are used in stored order. Otherwise item-filtered discounts (and
        /// discounts with no settings) come first, then item-group-filtered ones, then the rest.
        /// The sort is stable within each rank. Narrow discounts are therefore distributed before
        /// broad ones.
        /// </summary>
        private IEnumerable<OrderDiscount> GetDiscountsInDistributionOrder()
        {
            if (_stateVersion < 8.0M)
            {
                return _order.Discounts;
            }

            return _order.Discounts.OrderBy(i =>
            {
                var discount = _settings.Discounts.GetById(i.DiscountId);

                if (discount == null || discount.UseItemFilter)
                {
                    return 0;
                }

                if (discount.UseItemGroupFilter)
                {
                    return 1;
                }

                return 2;
            });
        }

        /// <summary>
        /// Picks the live items that an order discount covers, highest value first. Item-group and
        /// single-item filters apply. Order-level discounts take every match. Item-level discounts
        /// take only their selected items that do not already carry this discount. Picking stops
        /// once the maximum item count is reached.
        /// </summary>
        private IdList GetOrderItemsForDiscount(OrderDiscount orderDiscount)
        {
            var discount = _settings.Discounts.GetById(orderDiscount.DiscountId);

            var itemIds = new IdList();


            var entries = (from i in _order.Entries.Items orderby i.Price descending select i).ToList() ;

            // In these version bands, combo parts are ranked by the summed price of their combo
            // and kept together.
            if (_stateVersion >= 33.01M ||
                (_stateVersion >= 32.27M && _stateVersion < 33.00M) ||
                (_stateVersion >= 31.9925M &&
                 _stateVersion < 32.00M))
            {
                var dict = _order.Entries.Items.Where(i => i.CompositeOrderItemId != 0)
                    .GroupBy(i => i.CompositeOrderItemId, i => i.Price,
                        (k, g) => new { CompositeOrderItemId = k, ComboPrice = g.Sum() }).ToList();
                // The zero entry lets items outside any combo survive the inner join with a combo
                // price of 0. Example: combo parts 6.00 and 4.00 (sum 10.00), then a standalone
                // 20.00 item, in that order.
                dict.Add(new { CompositeOrderItemId = 0, ComboPrice = 0M });
                entries = _order.Entries.Items.Join(
                                          dict,
                                          i => i.CompositeOrderItemId,
                                          j => j.CompositeOrderItemId, 
                                          (i, j) => new { j.ComboPrice, Item = i }
                                          ).OrderByDescending(n => n.ComboPrice).ThenByDescending(n => n.Item.CompositeOrderItemId).ThenByDescending(n => n.Item.Price).Select(n => n.Item).ToList();
            }

            foreach (var item in entries)
            {
                if (item.Cleared || item.Deleted || item.Voided)
                {
                    continue;
                }

                if (discount.UseItemGroupFilter)
                {
                    if (!DiscountHelper.IsItemValidForDiscount(discount, item.ItemId, _settings))
                    {
                        continue;
                    }
                }

                if (discount.UseItemFilter)
                {
                    if (item.ItemId != discount.EligibleItemId)
                    {
                        continue;
                    }
                }

                switch (discount.Granularity)
                {
                    case DiscountGranularity.Order:
                        itemIds.Add(item.Id);
                        break;
                    case DiscountGranularity.Items:
                        if (orderDiscount.OrderItemIds.Contains(item.Id) && item.Discounts.GetByOrderDiscountId(orderDiscount.Id) == null)
                        {
                            itemIds.Add(item.Id);
                        }
                        break;
                }

                // With MaximumItems 2, only the two highest-ranked eligible items are taken.
                if (discount.EnforceMaximumItems && itemIds.Count >= discount.MaximumItems)
                {
                    break;
                }
            }

            return itemIds;
        }

        /// <summary>
        /// Lists the live order items for a donation, highest price first, skipping catalog ids in
        /// exclusiveItemIds. A charity with no item list takes every item; otherwise only listed
        /// items.
        /// </summary>
        private IdList GetOrderItemsForDonation(OrderDonation orderDonation, IdList exclusiveItemIds = null)
        {
            var charity = _settings.Charities.GetById(orderDonation.CharityId);

            var itemIds = new IdList();

            foreach (var orderItem in _order.Entries.Items.OrderByDescending(i => i.Price))
            {
                if (exclusiveItemIds != null)
                {
                    if (exclusiveItemIds.Any(i => i == orderItem.ItemId))
                    {
                        continue;
                    }
                }

                if (orderItem.Cleared || orderItem.Deleted || orderItem.Voided)
                {
                    continue;
                }

                if (charity.ItemIds.IsNullOrEmpty() || charity.ItemIds.Any(i => i == orderItem.ItemId))
                {
                    itemIds.Add(orderItem.Id);
                }
            }

            return itemIds;
        }

        /// <summary>
        /// Collects an entry and its modifiers, at any depth, that the promotion discounts. An item
        /// invalid for the promotion is cut off together with its modifiers. Below 33.13, group id
        /// 0 matches everything and otherwise the group's item list is used. From 33.13, the
        /// precomputed discountedItemIds list is used.
        /// </summary>
        private OrderEntries GetItemsRecursiveForPromotion(int discountedItemGroupId, Promotion promotion, OrderItemBase orderItemBase, ItemGroup discountedItemGroup, List<int> discountedItemIds)
        {
            if (orderItemBase is OrderItem)
            {
                var orderItem = (OrderItem)orderItemBase;

                if ((_state?.IsPromotionValidForItem(promotion, orderItem, _order) ?? _orderSettingsHelper.IsPromotionValidForItem(promotion, orderItem, _order, false, _stateVersion, _settings.Options)) == false)
                {
                    return new OrderEntries();
                }
            }

            var orderEntries = new OrderEntries();

            // Modifiers are never checked for promotion validity; only the item-id match applies
            // to them.
            if ((_stateVersion < 33.13M && ((discountedItemGroupId == 0) || (discountedItemGroup != null && discountedItemGroup.ItemIds.Contains(orderItemBase.ItemId)))) ||
                (_stateVersion >= 33.13M && discountedItemIds.Contains(orderItemBase.ItemId)))
            {
                orderEntries.Add((OrderEntry)orderItemBase);
            }

            foreach (var child in orderItemBase.Modifiers)
            {
                orderEntries.AddRange(GetItemsRecursiveForPromotion(discountedItemGroupId, promotion, child, discountedItemGroup, discountedItemIds));
            }

            return orderEntries;
        }

        /// <summary>
        /// Like the recursion above but for multiple eligible groups. An entry is taken when any
        /// group's eligible ids include its item. Recursion stops below depth 10, so deeper
        /// modifiers are ignored.
        /// </summary>
        private OrderEntries GetItemsForItemGroupRestrictedPromotionRecursively(ItemGroupRestrictedPromotion promotion, OrderItemBase orderItemBase, List<PromotionEligibleItemGroup> discountedItemGroups, int depth = 0)
        {
            var orderEntries = new OrderEntries();
            if (depth > 10)
            {
                return orderEntries;
            }

            if (orderItemBase is OrderItem)
            {
                var orderItem = (OrderItem)orderItemBase;

                // Validity is always checked through the helper here, even when a state exists.
                if (_orderSettingsHelper.IsPromotionValidForItem(promotion, orderItem, _order, false, _stateVersion, _settings.Options) == false)
                {
                    return orderEntries;
                }
            }

            if(discountedItemGroups.Any(g => g.GetEligibleItemIds(_settings.ItemGroups).Contains(orderItemBase.ItemId)))
            {
                orderEntries.Add((OrderEntry)orderItemBase);
            }

            foreach (var child in orderItemBase.Modifiers)
            {
                orderEntries.AddRange(GetItemsForItemGroupRestrictedPromotionRecursively(promotion, child, discountedItemGroups, depth + 1));
            }

            return orderEntries;
        }

        /// <summary>
        /// Returns the entries a promotion can apply to, chosen by promotion type. An unhandled
        /// type returns an empty collection.
        /// </summary>
        private OrderEntries GetOrderItemsForPromotion(OrderPromotion orderPromotion)
        {
            var promotion = _settings.Promotions.GetById(orderPromotion.PromotionId);
            var orderEntries = new OrderEntries();
            
            switch (promotion.Type)
            {
                // Bogo uses exactly the selected entries, in order-entry order, with no recursion
                // into modifiers.
                case PromotionType.Bogo:
                    foreach (var orderEntry in _order.Entries)
                    {
                        if (orderPromotion.OrderItemIds.Contains(orderEntry.Id))
                        {
                            orderEntries.Add(orderEntry);
                        }
                    }
                    return orderEntries;
                case PromotionType.Coupon:
                    GetListOfOrderItemsForCouponPromotions(orderPromotion, promotion, orderEntries);
                    break;
                case PromotionType.GiftCard:
                    GetListOfOrderItemsForGiftCardPromotion(promotion, orderEntries);
                    break;
                case PromotionType.OrderReduction:
                    GetListOfOrderItemsForReductionPromotion(promotion, orderEntries);
                    break;
            }
            
            return orderEntries;
        }

        private void GetListOfOrderItemsForCouponPromotions(OrderPromotion orderPromotion, Promotion promotion, OrderEntries orderEntries)
        {
            var promo = (CouponPromotion) promotion;
            var getItemsRecursively = DetermineFunctionToGetItemsBaseOnStateVersion(promo);

            foreach (var orderItem in _order.Entries.Items)
            {
                if (orderPromotion.OrderItemIds.Contains(orderItem.Id))
                {
                    orderEntries.AddRange(getItemsRecursively(orderItem));
                }
            }
        }

        /// <summary>
        /// Adds live gift card entries that match the promotion's discounted item group. With
        /// version 33.13 or higher, the included item ids are used instead of the group's list.
        /// </summary>
        private void GetListOfOrderItemsForGiftCardPromotion(Promotion promotion, OrderEntries orderEntries)
        {
            var promo = (GiftCardPromotion) promotion;
            var discountedItemGroup = _settings.ItemGroups.GetById(promo.DiscountedItemGroupId);
            var discountedItemIds = promo.GetIncludedItemIds(_settings.ItemGroups).ToList();

            foreach (var item in _order.Entries)
            {
                if (item.Type != OrderEntryType.GiftCardItem)
                {
                    continue;
                }

                var orderGiftCard = (OrderGiftCard) item;

                if (orderGiftCard.Deleted)
                {
                    continue;
                }

                if ((_stateVersion < 33.13M && ((promo.DiscountedItemGroupId == 0) || (discountedItemGroup != null && discountedItemGroup.ItemIds.Contains(orderGiftCard.ItemId)))) ||
                    (_stateVersion >= 33.13M && discountedItemIds.Contains(orderGiftCard.ItemId)))

                {
                    orderEntries.Add(orderGiftCard);
                }
            }
        }

        /// <summary>
        /// Collects eligible entries from every order item. When the promotion also covers combo
        /// parts, items whose combo parent was collected are added too.
        /// </summary>
        private void GetListOfOrderItemsForReductionPromotion(Promotion promotion, OrderEntries orderEntries)
        {
            var promo = (OrderReductionPromotion) promotion;
            var getItemsRecursively = DetermineFunctionToGetItemsBaseOnStateVersion(promo);

            foreach (var orderItem in _order.Entries.Items)
            {
                orderEntries.AddRange(getItemsRecursively(orderItem));
            }
            if (promo.AppliesToComboComponents)
            {
                foreach (var orderItem in _order.Entries.Items)
                {
                    // In these versions an item already collected is skipped, so a combo part is
                    // not added twice.
                    if (_stateVersion >= 47.0020M || (_stateVersion >= 46.0040M && _stateVersion < 47.0000M))
                    {
                        if (orderEntries.Contains(orderItem))
                        {
                            continue;
                        }
                    }

                    if (orderItem.CompositeOrderItemId != 0 && orderEntries.Any(item => item.Id == orderItem.CompositeOrderItemId))
                    {
                        orderEntries.Add(orderItem);
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the collection strategy by version. From 50.0110, multiple groups are used and
        /// deleted groups are skipped. From 49.0100, multiple groups are used, including deleted
        /// ones. Older versions use the single discounted group.
        /// </summary>
        private Func<OrderItem, OrderEntries> DetermineFunctionToGetItemsBaseOnStateVersion(ItemGroupRestrictedPromotion promotion)
        {
            var discountedItemGroup = _settings.ItemGroups.GetById(promotion.DiscountedItemGroupId);
            Func<OrderItem, OrderEntries> getItemsRecursively;

            if (_stateVersion >= 50.0110M)
            {
                getItemsRecursively =
                   orderItem =>
                   {
                       var discountedItemGroups = new PromotionEligibleItemGroups();
                       discountedItemGroups.AddRange(promotion.DiscountedItemGroups.Where(i => !i.IsDeleted));
                       return GetItemsForItemGroupRestrictedPromotionRecursively(promotion, orderItem, discountedItemGroups);
                   };
            }
            else if (_stateVersion < 50.0110M && _stateVersion >= 49.0100M)
            {
                getItemsRecursively =
                   orderItem => GetItemsForItemGroupRestrictedPromotionRecursively(promotion, orderItem, promotion.DiscountedItemGroups);
            }
            else
            {
                var discountedItemIds = promotion.GetIncludedItemIds(_settings.ItemGroups).ToList();
                getItemsRecursively = orderItem => GetItemsRecursiveForPromotion(promotion.DiscountedItemGroupId, promotion, orderItem, discountedItemGroup, discountedItemIds);
            }

            return getItemsRecursively;
        }

        /// <summary>
        /// Pairs each live round-up donation with the first live order item of its charity's
        /// non-revenue item that is not yet paired. Two such donations for one charity need two
        /// separate items. A donation without a free item is left out and keeps its amount.
        /// </summary>
        private List<Tuple<OrderDonation, OrderItem>> GetRoundUpDonationItemTuples()
        {
            var donationItemTuples = new List<Tuple<OrderDonation, OrderItem>>();

            foreach (var donation in _order.Donations
                .Where(i => !i.Deleted && _settings.Charities.GetById(i.CharityId).RoundUp).ToList())
            {
                var item = _order.Entries.Items.FirstOrDefault(
                    j =>
                    !j.Deleted &&
                    !j.Voided &&
                    !j.Cleared &&
                    donationItemTuples.All(k => k.Item2.Id != j.Id) &&
                    _settings.Charities.GetById(donation.CharityId).NonRevenueItemId == j.ItemId
                    );

                if (item != null)
                {
                    donationItemTuples.Add(new Tuple<OrderDonation, OrderItem>(donation, item));
                }
            }

            return donationItemTuples;
        }

        private void RedistributeDiscounts()
        {
            if (_order.Discounts.Count > 0)
            {
                foreach (var orderDiscount in GetDiscountsInDistributionOrder())
                {
                    DistributeDiscountToItems(orderDiscount);
                }
            }
        }

        /// <summary>
        /// Recomputes all donation amounts. An order with no unvoided items loses its user-added
        /// donations. Donations for charities with item lists are spread first; each then claims
        /// its catalog ids, so later donations skip those items. Unrestricted donations then spread
        /// over what remains.
        /// </summary>
        private void RedistributeDonations()
        {
            if (_order.GetUnVoidedItemCount() == 0)
            {
                RemoveAllNonsystemDonations();
            }

            ResetAllDonations();

            // Both queries are lazy and read the donations as they stand after the reset.
            var withCharityItems =
                _order.Donations.Where(i => !_settings.Charities.GetById(i.CharityId).ItemIds.IsNullOrEmpty());
            var noCharitityItems =
                _order.Donations.Where(i => _settings.Charities.GetById(i.CharityId).ItemIds.IsNullOrEmpty());

            var exclusiveItemIds = new IdList();

            foreach (var item in withCharityItems)
            {
                DistributeDonationToItems(item, exclusiveItemIds);
                var ids = _settings.Charities.GetById(item.CharityId).ItemIds;
                exclusiveItemIds.AddRange(ids);
            }

            foreach (var item in noCharitityItems)
            {
                DistributeDonationToItems(item, exclusiveItemIds);
            }
        }

        /// <summary>
        /// Reapplies every promotion. From 49.0005 the order is by priority, highest first, then by
        /// creation time. The first promotion always applies. A later one gets zero if it does not
        /// allow earlier reductions, or if any applied promotion blocked later ones. Example:
        /// priority 5 that blocks later reductions, then priority 3, leaves the second at zero.
        /// </summary>
        private void RedistributePromotions()
        {
            ResetAllPromotions();

            // The sorted copy is a separate list, so removing promotions from the order while
            // looping does not change the sequence being enumerated.
            var promotionOrderingList = _stateVersion >= 49.0005M
                ? _order.Promotions.OrderByDescending(p => p.Priority).ThenBy(p => p.CreatedTime).ToList()
                : _order.Promotions;
            
            // Both flags matter only from 49.0005, except that a blocked previous promotion needs
            // the same version to have been set.
            var firstPromotionApplied = true;
            var isPreviousPromotionStackable = true;
            foreach (var orderPromotion in promotionOrderingList)
            {
                var promotion = _settings.Promotions.GetById(orderPromotion.PromotionId);

                if(promotion == null)
                {
                    continue;
                }

                // reset amount for promotions that should be zero
                if ((_stateVersion >= 49.0005M && !firstPromotionApplied && !promotion.AllowPriorOrderReductions) || !isPreviousPromotionStackable)
                {
                    orderPromotion.Amount = 0M;
                    // From 49.0200, zeroed promotions are removed from the order when
                    // DeleteNoValuePromo is set.
                    if (_stateVersion >= 49.0200M && _settings.Options.Promotion.DeleteNoValuePromo)
                    {
                        _order.Promotions.Remove(orderPromotion);
                    }
                    continue;
                }

                // apply promo
                firstPromotionApplied = false;
                // Gift card promotions go to gift card entries; all other types go to items and
                // modifiers.
                if (promotion.Type == PromotionType.GiftCard)
                {
                    DistributePromotionToGiftCards(orderPromotion);
                }
                else
                {
                    DistributePromotionToItems(orderPromotion);
                }

                if (_stateVersion >= 49.0200M && _settings.Options.Promotion.DeleteNoValuePromo &&
                    orderPromotion.Amount == 0)
                {
                    _order.Promotions.Remove(orderPromotion);
                }

                // determine stackability
                if (_stateVersion >= 49.0005M && !promotion.AllowLaterOrderReductions)
                {
                    // Once set, it stays false, so every promotion after this one is zeroed.
                    isPreviousPromotionStackable = false;
                }
            }
        }

        /// <summary>
        /// Zeroes every surcharge and then computes each row's amount from its surcharge settings
        /// and the current items.
        /// </summary>
        private void RedistributeSurcharges()
        {
            ResetAllSurcharges();

            foreach (var orderSurcharge in _order.Surcharges)
            {
                orderSurcharge.Amount = CalculateOrderSurchargeValue(orderSurcharge, _stateVersion);
            }
        }

        /// <summary>
        /// Removes order discounts from non-system sources and zeroes the system ones. Then clears
        /// all item discounts. Used when the order has no unvoided items.
        /// </summary>
        private void RemoveAllNonsystemDiscounts()
        {
            var orderDiscountIds = new IdList();
            foreach (var orderDiscount in _order.Discounts)
            {
                if (!DiscountHelper.IsSystemSource(orderDiscount.Source))
                {
                    orderDiscountIds.Add(orderDiscount.Id);
                }
                else
                {
                    orderDiscount.Amount = 0M;
                }
            }

            foreach (var id in orderDiscountIds)
            {
                _order.Discounts.Remove(id);
            }

            foreach (var orderItem in _order.Entries.Items)
            {
                orderItem.Discounts.Clear();
            }
        }

        /// <summary>
        /// Removes user-added donations and zeroes the system-applied ones. Then clears all item
        /// donations.
        /// </summary>
        private void RemoveAllNonsystemDonations()
        {
            var orderDonationIds = new IdList();
            foreach (var orderDonation in _order.Donations)
            {
                if (!orderDonation.IsSystemApplied)
                {
                    orderDonationIds.Add(orderDonation.Id);
                }
                else
                {
                    orderDonation.Amount = 0M;
                }
            }

            foreach (var id in orderDonationIds)
            {
                _order.Donations.Remove(id);
            }

            foreach (var orderItem in _order.Entries.Items)
            {
                orderItem.Donations.Clear();
            }
        }

        /// <summary>
        /// Clears all item discounts. It also removes item-level order discounts whose items are
        /// now gone, deleted, voided or cleared, and zeroes the amounts of discounts that are not
        /// entered by the user. Below 31.98, and from 32.00 below 32.02, an order with no unvoided
        /// items loses its non-system discounts first.
        /// </summary>
        private void ResetAllDiscounts()
        {
            if (_stateVersion < 31.98M || (_stateVersion >= 32.00M && _stateVersion < 32.02M))
            {
                if (_order.GetUnVoidedItemCount() == 0)
                {
                    RemoveAllNonsystemDiscounts();
                }
            }

            var idsToRemove = new IdList();

            foreach (var item in _order.Entries.Items)
            {
                foreach (var itemDiscount in item.Discounts)
                {
                    // Order-level discounts are skipped, so they are never removed here. An item
                    // discount with DiscountId 0 is treated as item-level.
                    if (itemDiscount.DiscountId != 0)
                    {
                        var discount = _settings.Discounts.GetById(itemDiscount.DiscountId);

                        if (discount.Granularity == DiscountGranularity.Order)
                            continue;
                    }

                    var orderItem = (OrderItem)_order.Entries.GetById(itemDiscount.OrderItemId, _stateVersion, includeDeleted: false);

                    if (orderItem == null)
                    {
                        idsToRemove.Add(itemDiscount.OrderDiscountId);
                        continue;
                    }

                    if (orderItem.Deleted || orderItem.Voided || orderItem.Cleared)
                    {
                        idsToRemove.Add(itemDiscount.OrderDiscountId);
                    }
                }

                item.Discounts.Clear();
            }

            // A collected discount is removed only if none of its selected items is still live.
            // One live item keeps it.
            foreach (var discountId in idsToRemove)
            {
                var orderDiscount = _order.Discounts.GetById(discountId);

                if (orderDiscount != null)
                {
                    var applyDiscount = false;

                    foreach (var id in orderDiscount.OrderItemIds)
                    {
                        var orderItem = (OrderItem)_order.Entries.GetById(id, _stateVersion, includeDeleted: false);

                        if (orderItem == null)
                        {
                            continue;
                        }

                        if (!orderItem.Deleted && !orderItem.Voided && !orderItem.Cleared)
                        {
                            applyDiscount = true;
                            break;
                        }
                    }

                    if (!applyDiscount)
                    {
                        _order.Discounts.Remove(discountId);
                    }
                }
            }

            foreach (var orderDiscount in _order.Discounts)
            {
                var discount = _settings.Discounts.GetById(orderDiscount.DiscountId);

                if (discount == null)
                {
                    // Every remaining order discount must have settings; a missing one throws
                    // InvalidDiscountException and aborts the calculation.
                    throw new InvalidDiscountException();
                }

                // Entered amounts or percents are kept so that CalculateOrderDiscountValue can
                // reuse them.
                if (!discount.MustEnterAmount && !discount.MustEnterPercent)
                {
                    orderDiscount.Amount = 0M;
                }
            }
        }

        /// <summary>
        /// Clears every item donation and zeroes every donation amount. Donations collected below
        /// are removed when none of their items is still live.
        /// </summary>
        private void ResetAllDonations()
        {
            var idsToRemove = new IdList();

            foreach (var item in _order.Entries.Items)
            {
                foreach (var itemDonation in item.Donations)
                {
                    // Only item donations with CharityId 0 can mark a donation for removal; the
                    // rest are just cleared.
                    if (itemDonation.CharityId != 0)
                    {
                        continue;
                    }

                    var orderItem = (OrderItem)_order.Entries.GetById(itemDonation.OrderItemId, _stateVersion, includeDeleted: false);

                    if (orderItem == null)
                    {
                        idsToRemove.Add(itemDonation.OrderDonationId);
                        continue;
                    }

                    if (orderItem.Deleted || orderItem.Voided || orderItem.Cleared)
                    {
                        idsToRemove.Add(itemDonation.OrderDonationId);
                    }
                }

                item.Donations.Clear();
            }

            foreach (var donationId in idsToRemove)
            {
                var orderDonation = _order.Donations.GetById(donationId);

                if (orderDonation != null)
                {
                    var applyDonation = false;

                    foreach (var id in orderDonation.OrderItemIds)
                    {
                        var orderItem = (OrderItem)_order.Entries.GetById(id, _stateVersion, includeDeleted: false);

                        if (orderItem == null)
                        {
                            continue;
                        }

                        if (!orderItem.Deleted && !orderItem.Voided && !orderItem.Cleared)
                        {
                            applyDonation = true;
                            break;
                        }
                    }

                    if (!applyDonation)
                    {
                        _order.Donations.Remove(donationId);
                    }
                }
            }

            foreach (var orderDonation in _order.Donations)
            {
                orderDonation.Amount = 0M;
            }
        }

        /// <summary>
        /// Removes all promotion amounts from items, from modifiers (from 33.18), and from gift
        /// cards. RedistributePromotions relies on this to start from zero.
        /// </summary>
        private void ResetAllPromotions()
        {
            foreach (var orderEntry in _order.Entries)
            {
                switch (orderEntry.Type)
                {
                    case OrderEntryType.Item:
                        var orderItem = (OrderItem)orderEntry;
                        foreach (var itemPromotion in orderItem.Promotions)
                        {
                            itemPromotion.Amount = 0M;
                        }

                        orderItem.Promotions.Clear();

                        if (_stateVersion >= 33.18M)
                        {
                            // Only modifiers that still have active promotions are visited; the
                            // amounts are zeroed and the list is cleared.
                            foreach (var modifierPromotion in orderItem.Modifiers.Traverse(i => i.Modifiers).Where(m => m.Promotions.GetActivePromotions().Any()))
                            {
                                foreach (var itemPromotion in modifierPromotion.Promotions.GetActivePromotions())
                                {
                                    itemPromotion.Amount = 0M;
                                }

                                modifierPromotion.Promotions.Clear();
                            }
                        }
                        break;
                    case OrderEntryType.GiftCardItem:
                        var giftCardItem = (OrderGiftCard)orderEntry;
                        
                        foreach (var itemPromotion in giftCardItem.Promotions)
                        {
                            // Adds each amount back to DiscountedPrice, undoing the subtraction
                            // made in DistributePromotionToGiftCards, so repeated runs do not
                            // compound.
                            giftCardItem.DiscountedPrice += itemPromotion.Amount;

                            itemPromotion.Amount = 0M;
                        }

                        giftCardItem.Promotions.Clear();
                        break;
                    default:
                        break;
                }
            }
        }

        private void ResetAllSurcharges()
        {
            foreach (var orderSurcharge in _order.Surcharges)
            {
                orderSurcharge.Amount = 0M;
            }
        }

        /// <summary>
        /// Same check as ValidatePromotionIsApplicableWithDeletedItem_OrderItemOnly, but entries
        /// are looked up as any order entry and kept only when IsOrderEntryActive holds. This lets
        /// active modifiers count toward the split.
        /// </summary>
        private bool ValidateItemSelectedPromotion(OrderPromotion orderPromotion, Promotion promotion)
        {
            var itemList = new List<PromotionItem>();
            foreach (var id in orderPromotion.OrderItemIds)
            {
                var orderItem = _order.GetOrderItemBaseById(id, 50.0160M);

                if (orderItem != null && IsOrderEntryActive(orderItem))
                {
                    var item = new PromotionItem(orderItem.Id, orderItem.ItemId, orderItem.PriceWithModifiers, true, false);
                    itemList.Add(item);
                }
            }

            foreach (var id in orderPromotion.RequiredOrderItemIds)
            {
                var orderItem = _order.GetOrderItemBaseById(id, 50.0160M);

                if (orderItem != null && IsOrderEntryActive(orderItem))
                {
                    var item = new PromotionItem(orderItem.Id, orderItem.ItemId, orderItem.PriceWithModifiers, false, true);
                    itemList.Add(item);
                }
            }
            if (_stateVersion >= 49.0280M)
            {
                IdList discountedItemIds;
                IdList requiredItemIds;

                return _state != null ?
                    _state.SeparateItems(itemList, promotion, out discountedItemIds, out requiredItemIds)
                    : _orderSettingsHelper.SeparateItems(itemList, promotion, out discountedItemIds, out requiredItemIds, _stateVersion, _settings.ItemGroups);
            }

            return _state.SeparateItems(itemList, promotion, out var discountedItemIds1, out var requiredItemIds1);
        }

        #endregion
    }
}
