/*
 * Builds one till's drawer-count totals by walking every non-training order in state and writing
 * into a single CheckoutData. Execute first seeds skims, zeroed payment and revenue-center
 * buckets, and paid-in and paid-out totals. ProcessOrders then adds each order's payments and
 * unapplied deposits for the business date. When the till owns the order and it is not for a
 * future date, it also adds the order's items, discounts, donations, promotions, rounding and
 * surcharges. FinalizeData then totals and sorts the tip working dictionaries. One instance serves
 * one Execute call, because seeding uses Dictionary.Add, which throws on tender ids that a prior
 * run already added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Collections.Generic;
using Syrator.Services;
using Pos.Ordering;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows.Ordering.Service;

namespace Pos.Register.Printing.Checkout
{
    internal class GenerateCountDrawerDataTask
    {
        private readonly int _cashTenderId;
        private readonly string _cashTenderName;
        private readonly ILocationSettings _settings;
        private readonly IState _state;
        private readonly Till _till;
        private readonly CheckoutData _data = new CheckoutData();
        /// <summary>
        /// Outer keys group tips by name and inner maps hold the details. FinalizeData turns each
        /// group into an OwedTip, sorted by outer key and then by detail name.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, NameAndAmount>> _tipsOwed = new Dictionary<string, Dictionary<string, NameAndAmount>>();
        private readonly Dictionary<string, Dictionary<string, NameAndAmount>> _tipsOwnedByOthers = new Dictionary<string, Dictionary<string, NameAndAmount>>();
        /// <summary>
        /// Tip details received on this till, keyed as in AddTipDetail. FinalizeData sorts them by
        /// name into Tips.Received.Details.
        /// </summary>
        private readonly Dictionary<string, NameAndAmount> _tipsReceived = new Dictionary<string, NameAndAmount>();
        /// <summary>
        /// Cleared by ProcessEntries at the start of each order, so the surcharge step in
        /// ProcessRefundedItem runs again for the next refund order.
        /// </summary>
        private bool _refundSurchargesAdded;

        internal GenerateCountDrawerDataTask(ILocationSettings settings, IState state, Till till)
        {
            _settings = settings;
            _state = state;
            _till = till;
            _cashTenderId = _state.Tenders.GetCashTenderId();
            // Cash tip details are keyed and labelled with this name. When there is no cash
            // tender, the Cash enum name is used instead.
            _cashTenderName = _cashTenderId != 0 ? _state.Tenders[_cashTenderId].Name : TenderType.Cash.ToString();
        }

        /// <summary>
        /// Picks the group a tip belongs to: a public till groups under its cash drawer's name, a
        /// private till under its owner, and a till number of zero under the given employee. With
        /// till 7 public on a drawer named Bar, the key is Bar whatever employee id was passed.
        /// </summary>
        private void AddOtherTipDetail(int otherEmployeeId, int otherTillNumber, decimal tipAmount, IPayment payment, long orderId, Tender tender, Dictionary<string, Dictionary<string, NameAndAmount>> otherDetails)
        {
            string key = null;

            if (otherTillNumber != 0)
            {
                var otherTill = _state.Tills.GetByNumber(otherTillNumber);

                if (otherTill.IsPublic)
                {
                    key = _settings.CashDrawers.GetById(otherTill.CashDrawerId).Name;
                }
                else
                {
                    otherEmployeeId = otherTill.OwnerEmployeeId;
                }
            }

            // An employee id that resolves to no employee falls back to the empty-string key, so
            // such tips still land together in one group.
            key = key ?? _settings.Employees.GetById(otherEmployeeId)?.DisplayName ?? string.Empty;

            var detail = otherDetails.GetOrCreateValue(key);

            AddTipDetail(tipAmount, payment, orderId, tender, detail);
        } // private void AddOtherTipDetail(int otherEmployeeId, int otherTillNumber, decimal tipAmount,

        /// <summary>
        /// Merges a tip into a details map. All cash tips collapse into one entry under the cash
        /// tender name. Check, gift certificate and credit card tips get one entry per payment,
        /// keyed like 42|3 for order 42 and payment 3, and named by the tender type plus the last
        /// four card digits. Any other type gets one entry per type name.
        /// </summary>
        private void AddTipDetail(decimal tipAmount, IPayment payment, long orderId, Tender tender, Dictionary<string, NameAndAmount> details)
        {
            string key;
            string name;

            switch (tender.Type)
            {
                case TenderType.Cash:
                    key = _cashTenderName;
                    name = key;
                    break;

                case TenderType.Check:
                case TenderType.GiftCertificate:
                case TenderType.CreditCard:
                    key = $"{orderId}|{payment.Id}";
                    name = $"{tender.Type} ({PaymentHelper.GetCardNumberLast4(payment)})";
                    break;

                default:
                    key = tender.Type.ToString();
                    name = key;
                    break;
            }

            // A repeated key adds to the existing amount and keeps the first name, so cash tips of
            // 2.00 and 3.00 give one cash entry of 5.00.
            if (details.TryGetValue(key, out var item))
            {
                item.Amount += tipAmount;
            }
            else
            {
                item = new NameAndAmount(name, tipAmount);
                details.Add(key, item);
            }
        } // private void AddTipDetail(decimal tipAmount, IPayment payment, long orderId, Tender tender, Dictionary<string, NameAndAmount> details)

        /// <summary>
        /// Order matters: skims, zeroed payment and revenue-center buckets, and petty totals must
        /// be in place before ProcessOrders, because cash payment processing indexes Payments
        /// directly and would throw on a missing tender id.
        /// </summary>
        internal CheckoutData Execute()
        {
            var excessCashAuditService = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ICashDrawerExcessCashAuditService>(false);

            // Only skims on this till number at or after its current assignment time count, so
            // skims from an earlier assignment of the same till are left out.
            foreach (var skim in excessCashAuditService.SkimEvents)
            {
                // the UC has already decremented its remaining balance if this is a self banking cashdrawer,
                // so don't try to compute that on our own here
                if (skim.TillNumber == _till.Number && skim.TransactionTime >= _till.AssignedTime)
                {
                    _data.CashSkim += skim.Amount;
                }
            }

            //zero initialize
            foreach (var tender in _state.Tenders.Values)
            {
                // Deleted non-cash tenders get no bucket here; ProcessPaymentAmount adds one if a
                // payment uses such a tender.
                if (!tender.IsDeleted && tender.Type != TenderType.Cash)
                {
                    _data.Payments.Add(tender.Id, new CountAndAmount());
                }
            }

            // Deleted revenue centers get no entry, so item and gift card sales tagged with them
            // are left out of RevenueCenterSales.
            foreach (var revenueCenter in _settings.RevenueCenters.Values)
            {
                if (!revenueCenter.IsDeleted)
                {
                    _data.RevenueCenterSales.Add(revenueCenter.Id, 0.0M);
                }
            }

            // This may not exist if the cash tender is no longer part of the tender collection
            if (_cashTenderId != 0)
            {
                _data.Payments.Add(_cashTenderId, new CountAndAmount());
            }

            // Paid-ins and paid-outs come from the till's petty accounts; other account types add
            // nothing.
            foreach (var petty in _till.PettyAccounts.Values)
            {
                switch (petty.PettyAccountType)
                {
                    case PettyAccountType.CashIn:
                        _data.PaidIns += petty.Total;
                        break;

                    case PettyAccountType.CashOut:
                        _data.PaidOuts += petty.Total;
                        break;
                }
            }

            ProcessOrders();

            // The no-sale count comes straight from the till, not from the orders.
            _data.NoSales = _till.NoSaleCount;

            return FinalizeData();
        } // internal CheckoutData Execute()

        private CheckoutData FinalizeData()
        {
            // The received total and details are set only when some tip was seen. Total is Cash
            // plus NonCash, e.g. 20.00 + 35.00 = 55.00.
            if (_tipsReceived.Count > 0)
            {
                var received = _data.Tips.Received;

                received.Total = received.Cash + received.NonCash;
                received.Details.AddRange(_tipsReceived.Values.OrderBy(i => i.Name));
            }

            var owned = _data.Tips.Owned;

            if (_tipsOwnedByOthers.Count > 0)
            {
                owned.OthersTotal = FinalizeTipsOwed(_tipsOwnedByOthers, owned.Others);
            }

            // Always recomputed, so when there are no tips from others it equals ThisTillTotal
            // plus whatever OthersTotal already held.
            owned.Total = owned.ThisTillTotal + owned.OthersTotal;

            if (_tipsOwed.Count > 0)
            {
                _data.Tips.Owed.Total = FinalizeTipsOwed(_tipsOwed, _data.Tips.Owed.Details);
            }

            return _data;
        }

        /// <summary>
        /// Emits one OwedTip per outer key in key order, each with its details in name order, and
        /// returns the sum of every detail. For example, one key holding 5.00 and 3.00 and another
        /// holding 2.00 yield two groups and a total of 10.00.
        /// </summary>
        private decimal FinalizeTipsOwed(Dictionary<string, Dictionary<string, NameAndAmount>> working, List<OwedTip> finalized)
        {
            var total = 0.0M;

            foreach (var tipsOwedToEmployee in working.OrderBy(i => i.Key))
            {
                var values = tipsOwedToEmployee.Value.Values;
                var details = new List<NameAndAmount>(values.Count);

                foreach (var detail in values.OrderBy(i => i.Name))
                {
                    details.Add(detail);
                    total += detail.Amount;
                }

                var item = new OwedTip(tipsOwedToEmployee.Key, details);

                finalized.Add(item);
            }

            return total;
        }

        /// <summary>
        /// Each discount row counts once under its discount id and lowers Sales by its amount. Rows
        /// of id 4 for 2.00 and 3.00 give Count 2, Amount 5.00, and Sales lowered by 5.00.
        /// </summary>
        private void ProcessDiscounts(IEnumerable<OrderDiscount> discounts)
        {
            foreach (var discount in discounts)
            {
                CountAndAmount countsAndAmounts = null;

                if (_data.Discounts.TryGetValue(discount.DiscountId, out countsAndAmounts))
                {
                    _data.Discounts[discount.DiscountId].Count += 1;
                    _data.Discounts[discount.DiscountId].Amount += discount.Amount;
                }
                else
                {
                    countsAndAmounts = new CountAndAmount { Count = 1, Amount = discount.Amount };
                    _data.Discounts[discount.DiscountId] = countsAndAmounts;
                }

                _data.Sales -= discount.Amount;
            }
        }

        /// <summary>
        /// Non-deleted donations add only to TotalCharities; Sales is left untouched.
        /// </summary>
        private void ProcessDonations(IEnumerable<OrderDonation> donations)
        {
            foreach (var entry in donations)
            {
                if (!entry.Deleted)
                {
                    _data.TotalCharities += entry.Amount;
                }
            }
        }

        /// <summary>
        /// Runs once per owned order. orderItems lets ProcessClearedOrDeletedItem check whether any
        /// item in the same order names a composite parent.
        /// </summary>
        private void ProcessEntries(IEnumerable<OrderEntry> entries, bool isRefundOrder, List<OrderSurcharge> surcharges)
        {
            var allEntries = entries.ToList();
            var orderItems = allEntries.OfType<OrderItem>().ToList();
            // NoRefunds counts refund orders, not refunded items.
            if (isRefundOrder) _data.NoRefunds++;
            _refundSurchargesAdded = false;

            foreach (var entry in allEntries)
            {
                // Only Item and GiftCardItem entries are tallied; other entry types pass through
                // without effect.
                switch (entry.Type)
                {
                    case OrderEntryType.Item:
                        ProcessOrderItem(isRefundOrder, surcharges, entry, orderItems);
                        break;

                    case OrderEntryType.GiftCardItem:
                        ProcessGiftCardItem(entry);
                        break;
                }
            }
        }

        /// <summary>
        /// A live gift card sale raises both Sales and GiftCards. Gift card promotions later move
        /// amounts out of GiftCards in ProcessPromotions.
        /// </summary>
        private void ProcessGiftCardItem(OrderEntry entry)
        {
            var giftCard = (OrderGiftCard)entry;

            if (!giftCard.Deleted)
            {
                _data.Sales += giftCard.Price;
                _data.GiftCards += giftCard.Price;

                if (_data.RevenueCenterSales.ContainsKey(giftCard.RevenueCenterId))
                {
                    _data.RevenueCenterSales[giftCard.RevenueCenterId] += giftCard.Price;
                }
            }
        }

        /// <summary>
        /// Non-revenue items stop here, so they never reach Sales, revenue centers, taxes, voids or
        /// clears. The remaining two calls split on Cleared or Deleted, so each item is acted on by
        /// exactly one of them.
        /// </summary>
        private void ProcessOrderItem(bool isRefundOrder, List<OrderSurcharge> surcharges, OrderEntry entry, List<OrderItem> orderItems)
        {
            var orderItem = (OrderItem)entry;

            if (ProcessNonRevenueItem(isRefundOrder, orderItem))
            {
                return;
            }

            ProcessValidOrderItem(isRefundOrder, surcharges, orderItem);

            ProcessClearedOrDeletedItem(orderItems, orderItem);
        }

        private void ProcessClearedOrDeletedItem(List<OrderItem> orderItems, OrderItem orderItem)
        {
            // Returns true for a composite item that no item in this order names as its parent,
            // and such an item is not counted as a clear.
            bool IsNotCompositeOrVoidParent() => _settings.Items.GetById(orderItem.ItemId).ItemType == ItemType.Composite && orderItems.All(x => x.CompositeOrderItemId != orderItem.Id);

            if (orderItem.Cleared || orderItem.Deleted)
            {
                // Voided items and composite components are excluded, so a plain item cleared at
                // 4.50 adds 4.50 and one to the Clears count.
                if (!orderItem.Voided && orderItem.CompositeComponentId == 0 && !IsNotCompositeOrVoidParent())
                {
                    _data.Clears.AddOccurrence(orderItem.PriceWithModifiers, true);
                }
            }
        } // private void ProcessClearedOrDeletedItem(List<OrderItem> orderItems, OrderItem orderItem)

        private void ProcessValidOrderItem(bool isRefundOrder, List<OrderSurcharge> surcharges, OrderItem orderItem)
        {
            // A voided item that is neither cleared nor deleted is logged in Voids and then still
            // takes the sale or refund, revenue-center and tax steps below. The tax step is where
            // voiding changes the sums.
            if (!orderItem.Cleared && !orderItem.Deleted)
            {
                ProcessVoidedItem(orderItem);
                var price = orderItem.PriceWithModifiers;
                // Revenue centers use the tax-exclusive price, while Sales and Refunds use
                // PriceWithModifiers.
                var revenueCenterPrice = orderItem.TaxExclusivePriceWithModifiers;

                if (isRefundOrder)
                {
                    // Refunded items add to Refunds only, never to Sales, and return the
                    // revenue-center price with its sign flipped.
                    revenueCenterPrice = ProcessRefundedItem(surcharges, price, orderItem, revenueCenterPrice);
                }
                else
                {
                    _data.Sales += price;
                }

                if (_data.RevenueCenterSales.ContainsKey(orderItem.RevenueCenterId))
                {
                    _data.RevenueCenterSales[orderItem.RevenueCenterId] += revenueCenterPrice;
                }

                CalculateOrderItemTax(orderItem);
            }
        }

        /// <summary>
        /// Returns true for every non-revenue item so that the caller stops. Only a live,
        /// non-voided item on a non-refund order adds its price to TotalNoneRevenueItems.
        /// </summary>
        private bool ProcessNonRevenueItem(bool isRefundOrder, OrderItem orderItem)
        {
            if (orderItem.NonRevenueItem)
            {
                if (!orderItem.Cleared && !orderItem.Deleted && !orderItem.Voided)
                {
                    if (!isRefundOrder)
                    {
                        var entryPrice = orderItem.PriceWithModifiers;

                        _data.TotalNoneRevenueItems += entryPrice;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// The first refunded item of an order adds every non-deleted surcharge on the order, so
        /// surcharges count once per order.
        /// </summary>
        private decimal ProcessRefundedItem(List<OrderSurcharge> surcharges, decimal price, OrderItem orderItem, decimal revenueCenterPrice)
        {
            _data.Refunds += price;

            if (!_refundSurchargesAdded)
            {
                foreach (var orderSurcharge in surcharges.Where(i => !i.Deleted))
                {
                    _data.Refunds += orderSurcharge.Amount;
                }

                _refundSurchargesAdded = true;
            }

            // Promotions on the refunded item reduce the refund, e.g. a 10.00 item with a 2.00
            // promotion adds a net 8.00.
            foreach (var promotion in orderItem.Promotions)
            {
                _data.Refunds -= promotion.Amount;
            }

            revenueCenterPrice = -revenueCenterPrice; // absolute value - all subtotals must be positive
            return revenueCenterPrice;
        }

        private void ProcessVoidedItem(OrderItem orderItem)
        {
            if (orderItem.Voided)
            {
                // The count rises only for items with no composite parent, so components of a
                // composite add their amounts to Voids without raising Count.
                _data.Voids.AddOccurrence(orderItem.PriceWithModifiers, orderItem.CompositeOrderItemId == 0);
            }
        }

        /// <summary>
        /// For each tax type, every item reaching here raises the Taxes count by one, and the
        /// amount added is zero for a voided item. A refunded item with 0.80 of tax lowers Refunds
        /// and TaxesRefunded by 0.80 but raises its Taxes entry by 0.80.
        /// </summary>
        private void CalculateOrderItemTax(OrderItem orderItem)
        {
            foreach (var taxTotal in orderItem.GetTaxTotalsByType())
            {
                CountAndAmount countsAndAmounts = null;
                var localCount = 0.0M;

                if (!orderItem.Voided)
                {
                    if (orderItem.Refunded == false)
                    {
                        _data.TaxesCollected += taxTotal.Value;
                        localCount += taxTotal.Value;
                    }
                    else
                    {
                        _data.Refunds -= taxTotal.Value;
                        _data.TaxesRefunded -= taxTotal.Value;
                        localCount += taxTotal.Value;
                    }
                }

                if (_data.Taxes.TryGetValue(taxTotal.Key, out countsAndAmounts))
                {
                    _data.Taxes[taxTotal.Key].Count += 1;
                    _data.Taxes[taxTotal.Key].Amount += localCount;
                }
                else
                {
                    countsAndAmounts = new CountAndAmount { Count = 1, Amount = localCount };
                    _data.Taxes[taxTotal.Key] = countsAndAmounts;
                }
            }
        }

        private void ProcessOrders()
        {
            // Payments and deposits are read from every non-training order, whichever till owns
            // it, because ProcessPayment keeps only the details recorded on this till. Sales
            // figures come only from orders this till owns.
            foreach (var order in _state.Orders.Values)
            {
                if (order.Training)
                {
                    continue;
                }

                foreach (var payment in order.Payments.Where(i => i.BusinessDate == _state.BusinessDate))
                {
                    ProcessPayment(payment, payment.WasDeposit, order.Id);
                }

                // Only deposits not yet applied count. They are always treated as deposits,
                // whatever their payment's own WasDeposit flag says.
                foreach (var deposit in order.Deposits.Where(i => !i.Applied && i.Payment.BusinessDate == _state.BusinessDate))
                {
                    ProcessPayment(deposit.Payment, true, order.Id);
                }

                if (TillOwnsOrder(order) && !_state.IsOrderForFutureDate(order))
                {
                    ProcessEntries(order.Entries, order.Refund, order.Surcharges);
                    ProcessDiscounts(order.Discounts);
                    ProcessDonations(order.Donations);
                    ProcessPromotions(order.Promotions);
                    ProcessRounding(order.Rounding);
                    ProcessSurcharges(order.Surcharges);
                }
            }
        }

        /// <summary>
        /// incrementedPaymentCount is shared across all details of one payment, so a payment split
        /// into several details on this till raises its tender's count only once. A zero-amount
        /// detail still records its tip.
        /// </summary>
        private void ProcessPayment(IPayment payment, bool isDeposit, long orderId)
        {
            var tender = _state.Tenders.GetById(payment.TenderId);
            var incrementedPaymentCount = false;

            foreach (var paymentDetail in payment.Details.Where(i => i.TillNumber == _till.Number))
            {
                if (paymentDetail.Amount != 0.0M)
                {
                    var paymentIsChange = paymentDetail.AdjustmentType == PaymentDetailAdjustmentType.Change;

                    ProcessPaymentAmount(paymentDetail.Amount, paymentIsChange, tender, isDeposit, ref incrementedPaymentCount);
                }

                if (paymentDetail.TipAmount != 0.0M)
                {
                    ProcessPaymentTip(paymentDetail.TipAmount, tender, payment, orderId);
                }
            }
        } // private void ProcessPayment(IPayment payment, bool isDeposit, long orderId)

        private void ProcessPaymentAmount(decimal amount, bool isChange, Tender tender, bool isDeposit, ref bool incrementedPaymentCount)
        {
            if (tender.Type == TenderType.Cash)
            {
                // Cash deposits go only to CashDepositsAccepted and never touch the cash Payments
                // bucket or its count.
                if (isDeposit)
                {
                    _data.CashDepositsAccepted += amount;
                }
                else
                {
                    if (!incrementedPaymentCount)
                    {
                        _data.Payments[_cashTenderId].Count += 1;
                        incrementedPaymentCount = true;
                    }

                    _data.Payments[_cashTenderId].Amount += amount;
                    _data.CashPaymentTotal += amount;
                }
            }
            else
            {
                // Non-cash buckets are created on demand, which covers deleted tenders that
                // Execute did not seed.
                if (!_data.Payments.ContainsKey(tender.Id))
                {
                    _data.Payments.Add(tender.Id, new CountAndAmount());
                }

                if (!incrementedPaymentCount)
                {
                    _data.Payments[tender.Id].Count += 1;
                    incrementedPaymentCount = true;
                }

                _data.Payments[tender.Id].Amount += amount;

                // Change is also included in the tender amount above. NonCashChange subtracts it,
                // so a change detail of -5.00 adds 5.00, which CalculatedCash then deducts.
                if (isChange)
                {
                    _data.NonCashChange -= amount;
                }
            }
        } // private void ProcessPaymentAmount(decimal amount, bool isChange, Tender tender, bool isDeposit, ref bool incrementedPaymentCount)

        /// <summary>
        /// Every tip goes into either the cash or the non-cash received total and is also recorded
        /// as a detail in _tipsReceived.
        /// </summary>
        private void ProcessPaymentTip(decimal tipAmount, Tender tender, IPayment payment, long orderId)
        {
            if (tender.Type == TenderType.Cash)
            {
                _data.Tips.Received.Cash += tipAmount;
            }
            else
            {
                _data.Tips.Received.NonCash += tipAmount;
            }

            AddTipDetail(tipAmount, payment, orderId, tender, _tipsReceived);
        }

        /// <summary>
        /// Every promotion lowers Sales. A gift card promotion moves its amount from GiftCards to
        /// GiftCardPromotions, so a 10.00 one gives GiftCards -10.00 and GiftCardPromotions +10.00.
        /// Other promotions are tallied per promotion id and into TotalPromotions.
        /// </summary>
        private void ProcessPromotions(IEnumerable<OrderPromotion> promotions)
        {
            foreach (var promotion in promotions)
            {
                if (_state.Promotions.GetTypeById(promotion.PromotionId) == PromotionType.GiftCard)
                {
                    _data.GiftCards -= promotion.Amount;
                    _data.GiftCardPromotions += promotion.Amount;
                }
                else
                {
                    _data.TotalPromotions += promotion.Amount;
                    CountAndAmount countsAndAmounts = null;

                    if (_data.Promotions.TryGetValue(promotion.PromotionId, out countsAndAmounts))
                    {
                        _data.Promotions[promotion.PromotionId].Count += 1;
                        _data.Promotions[promotion.PromotionId].Amount += promotion.Amount;
                    }
                    else
                    {
                        countsAndAmounts = new CountAndAmount { Count = 1, Amount = promotion.Amount };
                        _data.Promotions[promotion.PromotionId] = countsAndAmounts;
                    }
                }

                _data.Sales -= promotion.Amount;
            }
        }

        private void ProcessRounding(decimal roundingAmount)
        {
            _data.Rounding += roundingAmount;
        }

        /// <summary>
        /// Gratuity surcharges go only to GratuityTotal and stay out of Sales. Every other
        /// non-deleted surcharge adds to both Sales and ServiceChargeTotal.
        /// </summary>
        private void ProcessSurcharges(List<OrderSurcharge> surcharges)
        {
            foreach (var entry in surcharges.Where(i => !i.Deleted))
            {
                var referencingSurcharge = _settings.Surcharges.GetById(entry.SurchargeId);
                if (referencingSurcharge.Type == SurchargeType.Gratuity) // Gratuity
                {
                    _data.GratuityTotal += entry.Amount;
                }
                else
                {
                    _data.Sales += entry.Amount;
                    _data.ServiceChargeTotal += entry.Amount;
                }
            }
        }

        /// <summary>
        /// When the till is self-banking and its owner has a current shift, an order must also
        /// belong to that owner; otherwise matching the till number is enough.
        /// </summary>
        private bool TillOwnsOrder(Order order)
        {
            if (_state.GetEmployeeState(_till.OwnerEmployeeId)?.Shifts?.CurrentShift != null && _till.IsSelfBanking)
            {
                return order.TillNumber == _till.Number && order.OwnerId == _till.OwnerEmployeeId;
            }

            return order.TillNumber == _till.Number;
        }
    } // internal class GenerateCountDrawerDataTask
} // namespace Pos.Register.Printing.Checkout
