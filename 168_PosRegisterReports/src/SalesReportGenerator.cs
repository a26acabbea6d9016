/*
 * Builds register sales report data by totaling historical tills, future-date order deposits and
 * historical orders into one RegisterSalesData. GenerateReport calls GenerateSales, which first
 * calls InitializeData to create empty records, each with one bucket per day part plus id 0. Each
 * source is then walked, and its amounts go both to a record's Total and to the bucket for the day
 * part its local time falls in. Payments already counted as deposits are excluded from the later
 * order payment passes. Averages per order are computed last, once all order counts are in.
 */
using Pos.Historical;
using Pos.Ordering;
using Pos.Reporting;
using Pos.Reports;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Register.Reports
{
    /// <summary>
    /// All results accumulate in the single _data field, which GenerateSales fills and returns.
    /// </summary>
    public class SalesReportGenerator : ReportGenerator
    {
        public SalesReportGenerator(IReportFacade reportFacade) : base(reportFacade)
        {
        }

        /// <summary>
        /// Ids of non-deleted day parts plus 0, set by InitializeData; every record created in this
        /// class gets one RecordDayPart per id in this list.
        /// </summary>
        private List<int> _dayPartIds;

        /// <summary>
        /// Payments with any detail whose authorization code contains this text (an ordinal,
        /// case-sensitive match) are left out of the payment and tender totals.
        /// </summary>
        private const string preAuthNotation = "PreAuth";

        /// <summary>
        /// Created once per generator instance and returned by GenerateSales as the report result.
        /// </summary>
        private readonly Pos.Reports.RegisterSalesData _data = new RegisterSalesData();

        /// <summary>
        /// Builds empty records keyed by id, or by lowercased name for taxes, so the passes in
        /// GenerateSales only add to existing entries; it returns the id from
        /// Tenders.GetCashTenderId, which later receives cash payments and cash deposits.
        /// </summary>
        private int InitializeData()
        {
            _dayPartIds = _reportFacade.DayParts.Values.Where(i => !i.IsDeleted).Select(i => i.Id).ToList();
            // Adds bucket 0 alongside the configured day parts, so every record also has an entry
            // keyed 0.
            _dayPartIds.Add(0);

            // Creates a summary record for each SummaryType value from 0 to 28, keyed by that
            // type; GenerateSales indexes Summaries by type without checking, so it relies on
            // these entries existing.
            for (int i = 0; i < 29; i++)
            {
                var record = new Pos.Reports.SummaryRecord { SummaryType = (SummaryType)i };

                _dayPartIds.ForEach(d => record.DayParts[d] = new RecordDayPart(d));

                _data.Summaries.Add(record.SummaryType, record);
            }

            // Only active, non-deleted revenue centers get a record; items and gift cards assigned
            // to any other revenue center are skipped later by TryGetValue.
            foreach (var revenueCenter in _reportFacade.RevenueCenters.Values)
            {
                if (!revenueCenter.IsDeleted && revenueCenter.Active)
                {
                    var record = new Pos.Reports.SalesRecord(revenueCenter.Id);

                    _dayPartIds.ForEach(i => record.DayParts[i] = new RecordDayPart(i));

                    // The record holds its id as a string, so it is parsed back to an int for the
                    // dictionary key.
                    _data.RevenueCenters.Add(int.Parse(record.Id), record);
                }
            }

            // Same filter as revenue centers; a discount without a record still counts in
            // DiscountTotal but gets no per-discount total.
            foreach (var discount in _reportFacade.Discounts.Values)
            {
                if (!discount.IsDeleted && discount.Active)
                {
                    var record = new Pos.Reports.SalesRecord(discount.Id);

                    _dayPartIds.ForEach(i => record.DayParts[i] = new RecordDayPart(i));

                    _data.Discounts.Add(int.Parse(record.Id), record);
                }
            }

            var tenders = _reportFacade.Tenders;
            var cashTenderId = tenders.GetCashTenderId();

            foreach (var tender in tenders.Values)
            {
                if (!tender.IsDeleted && tender.Active)
                {
                    // Active cash tenders with a non-zero DefaultAmount get no record; cash
                    // payments and deposits are later booked under cashTenderId instead, so their
                    // amounts land on that tender's record when one exists.
                    if (tender.Type == TenderType.Cash && tender.DefaultAmount != 0.0M)
                    {
                        continue;
                    }

                    var record = new Pos.Reports.SalesRecord(tender.Id);

                    _dayPartIds.ForEach(i => record.DayParts[i] = new RecordDayPart(i));

                    _data.Tenders.Add(int.Parse(record.Id), record);
                }
            }

            // Taxes are keyed by their lowercased display name, or by their name when the display
            // name is blank, so taxes whose names match regardless of case share one record and
            // only the first one seen creates it; deleted taxes get no record.
            foreach (var tax in _reportFacade.Taxes.Values)
            {
                if (!tax.IsDeleted)
                {
                    var record = new Pos.Reports.SalesRecord(
                        string.IsNullOrWhiteSpace(tax.DisplayName)
                            ? tax.Name
                            : tax.DisplayName);

                    if (!_data.Taxes.ContainsKey(record.Id.ToLower()))
                    {
                        _dayPartIds.ForEach(i => record.DayParts[i] = new RecordDayPart(i));

                        _data.Taxes.Add(record.Id.ToLower(), record);
                    }
                }
            }

            return cashTenderId;
        }

        /// <summary>
        /// Passes run in a fixed order: tills, future-date deposits, orders, then averages. The
        /// deposit pass must come before the order pass because it fills the lookup that the order
        /// payment filter reads.
        /// </summary>
        private RegisterSalesData GenerateSales()
        {
            int cashTenderId = InitializeData();

            // Only the paid-in and paid-out entries of each till are used, each placed in the day
            // part of its transaction time converted to local time.
            foreach (HistoricalTill till in _reportFacade.GetHistoricalTills())
            {
                // PaidInOuts and HistoricalTillAdjustments
                foreach (HistoricalPaidInOut inOut in till.PaidInOuts)
                {
                    // Account types other than CashIn and CashOut are ignored.
                    switch (inOut.AccountType)
                    {
                        // A paid-in raises both PaidInTotal and the cash balance.
                        case PettyAccountType.CashIn:
                            {
                                var didId = _reportFacade.DayParts.GetDayPartForTime(
                                    _reportFacade.Options.Location
                                        .GetLocalTime(inOut.TransactionTime));

                                _data.Summaries[SummaryType.PaidInTotal].Total +=
                                    inOut.Amount;
                                _data.Summaries[SummaryType.CashBalanceTotal].Total +=
                                    inOut.Amount;

                                _data.Summaries[SummaryType.PaidInTotal].DayParts[didId].Amount +=
                                    inOut.Amount;
                                _data.Summaries[SummaryType.CashBalanceTotal].DayParts[didId].Amount +=
                                    inOut.Amount;

                                break;
                            }

                        // A paid-out adds a positive amount to PaidOutTotal but subtracts it from
                        // the cash balance; a paid-in of 50 and a paid-out of 20 give PaidIn 50,
                        // PaidOut 20 and a cash balance of 30.
                        case PettyAccountType.CashOut:
                            {
                                var didId = _reportFacade.DayParts.GetDayPartForTime(
                                    _reportFacade.Options.Location
                                        .GetLocalTime(inOut.TransactionTime));

                                _data.Summaries[SummaryType.PaidOutTotal].Total +=
                                    inOut.Amount;
                                _data.Summaries[SummaryType.CashBalanceTotal].Total -=
                                    inOut.Amount;

                                _data.Summaries[SummaryType.PaidOutTotal].DayParts[didId].Amount +=
                                    inOut.Amount;
                                _data.Summaries[SummaryType.CashBalanceTotal].DayParts[didId].Amount -=
                                    inOut.Amount;

                                break;
                            }
                    }
                }
            }

            var futureOrderDepositCollection = _reportFacade.GetFutureDateOrderDeposits();
            // Collects the (order id, payment id) pair of every deposit seen here; the order
            // payment filter skips these pairs so the same money is not added to tenders a second
            // time.
            var processedOrderDepositPaymentIds = new OrderComponentIdLookup();

            foreach (FutureDateOrderDeposit futureOrderDeposit in futureOrderDepositCollection)
            {
                int dayPartId = _reportFacade.DayParts.GetDayPartForTime(
                    _reportFacade.Options.Location.GetLocalTime(futureOrderDeposit.CreatedTime));

                int tenderId = futureOrderDeposit.TenderId;

                // Cash future date order deposits will not have a tender record in this part until after tills
                // have been closed and check again within the context of the business date the cash deposit
                // was made on which is today.

                var deposittender = _reportFacade.Tenders.GetById(tenderId);
                // When the deposit's tender is not found, its amount still goes to the original
                // tender id if that id has a record, but nothing is added to the cash summaries.
                if (deposittender != null)
                {
                    // Cash deposits also raise the future cash received total and the cash
                    // balance, then are booked under cashTenderId, since the deposit's own cash
                    // tender may have no record.
                    if (deposittender.Type == TenderType.Cash)
                    {
                        _data.Summaries[SummaryType.FutureCashReceivedTotal].Total +=
                            futureOrderDeposit.Amount;
                        _data.Summaries[SummaryType.FutureCashReceivedTotal].DayParts[dayPartId].Amount +=
                            futureOrderDeposit.Amount;

                        _data.Summaries[SummaryType.CashBalanceTotal].Total +=
                            futureOrderDeposit.Amount;
                        _data.Summaries[SummaryType.CashBalanceTotal].DayParts[dayPartId].Amount +=
                            futureOrderDeposit.Amount;

                        tenderId = cashTenderId;
                    }
                }

                // A deposit whose tender has no record appears in no tender total but is still
                // marked as processed below.
                if (_data.Tenders.TryGetValue(tenderId,
                        out Pos.Reports.SalesRecord tenderRecord))
                {
                    tenderRecord.Total +=
                        futureOrderDeposit.Amount;

                    if (tenderRecord.DayParts.TryGetValue(dayPartId, out var dayPart))
                    {
                        dayPart.Amount +=
                            futureOrderDeposit.Amount;
                    }
                }

                processedOrderDepositPaymentIds.Add(
                    futureOrderDeposit.OrderId,
                    futureOrderDeposit.PaymentId);
            }

            // Everything belonging to an order, including its items, payments and surcharges, goes
            // into the day part of the order's local reported time.
            foreach (HistoricalOrder order in _reportFacade.GetHistoricalOrders())
            {
                int dayPartId = _reportFacade.DayParts.GetDayPartForTime(
                    _reportFacade.Options.Location.GetLocalTime(order.ReportedTime));

                // Order Totals
                _data.Summaries[SummaryType.OrderTotal].Total += order.OrderCount;
                _data.Summaries[SummaryType.GuestTotal].Total += order.GuestCount;
                _data.Summaries[SummaryType.TaxTotal].Total += order.Tax;
                _data.Summaries[SummaryType.SalesTotal].Total += order.TotalSales;
                _data.Summaries[SummaryType.GiftCardSalesTotal].Total +=
                    order.GiftCardTotal;
                _data.Summaries[SummaryType.GiftCardPromotionTotal].Total +=
                    order.GiftCardPromotions;
                _data.Summaries[SummaryType.GrossSalesTotal].Total += order.GrossSales;
                _data.Summaries[SummaryType.GrossSalesAfterAdjustments].Total +=
                    order.GrossSalesAdj;
                _data.Summaries[SummaryType.NetSalesTotal].Total += order.NetSales;
                _data.Summaries[SummaryType.Rounding].Total += order.Rounding;

                _data.Summaries[SummaryType.OrderTotal].DayParts[dayPartId].Amount +=
                    order.OrderCount;
                _data.Summaries[SummaryType.GuestTotal].DayParts[dayPartId].Amount +=
                    order.GuestCount;
                _data.Summaries[SummaryType.TaxTotal].DayParts[dayPartId].Amount +=
                    order.Tax;
                _data.Summaries[SummaryType.SalesTotal].DayParts[dayPartId].Amount +=
                    order.TotalSales;
                _data.Summaries[SummaryType.GiftCardSalesTotal].DayParts[dayPartId].Amount +=
                    order.GiftCardTotal;
                _data.Summaries[SummaryType.GiftCardPromotionTotal].DayParts[dayPartId].Amount +=
                    order.GiftCardPromotions;
                _data.Summaries[SummaryType.GrossSalesTotal].DayParts[dayPartId].Amount +=
                    order.GrossSales;
                _data.Summaries[SummaryType.GrossSalesAfterAdjustments].DayParts[dayPartId].Amount +=
                    order.GrossSalesAdj;
                _data.Summaries[SummaryType.NetSalesTotal].DayParts[dayPartId].Amount +=
                    order.NetSales;
                _data.Summaries[SummaryType.Rounding].DayParts[dayPartId].Amount +=
                    order.Rounding;

                // The surcharge sum is computed once and then added or subtracted depending on
                // IsRefund.
                var orderSurchargeAmount = order.Surcharges.Sum(s => s.Amount);

                // A normal order adds its surcharges to NonCashSurchargeTotal; a refund subtracts
                // them and also lowers RefundsTotal by the refund amount with tax kept in.
                if (!order.IsRefund)
                {
                    _data.Summaries[SummaryType.NonCashSurchargeTotal].DayParts[dayPartId].Amount +=
                        orderSurchargeAmount;
                    _data.Summaries[SummaryType.NonCashSurchargeTotal].Total +=
                        orderSurchargeAmount;
                }
                else
                {
                    // CalculateRefund(removeTax: false) is called twice, once for the total and
                    // once for the day part, so both must return the same value.
                    _data.Summaries[SummaryType.RefundsTotal].Total -=
                        order.CalculateRefund(removeTax: false);
                    _data.Summaries[SummaryType.RefundsTotal].DayParts[dayPartId].Amount -=
                        order.CalculateRefund(removeTax: false);

                    _data.Summaries[SummaryType.NonCashSurchargeTotal].DayParts[dayPartId].Amount -=
                        orderSurchargeAmount;
                    _data.Summaries[SummaryType.NonCashSurchargeTotal].Total -=
                        orderSurchargeAmount;
                }

                // Revenue Center Records
                var items = order.Items.OfType<HistoricalItem>().ToList();
                // Only HistoricalItem entries are handled here; gift cards in the same Items list
                // get their own pass below.
                foreach (HistoricalItem item in items)
                {
                    // Non-revenue items add their net sales to their own summary and skip the
                    // void, revenue center and tax steps.
                    if (item.NonRevenueItem)
                    {
                        _data.Summaries[SummaryType.NonRevenueItemTotal]
                            .Total +=
                            item.NetSales;
                        _data.Summaries[SummaryType.NonRevenueItemTotal]
                            .DayParts[dayPartId]
                            .Amount +=
                            item.NetSales;

                        continue;
                    }

                    if (item.Voided)
                    {
                        // Both the day-wide void total and the day part take the item price
                        // plus modifier values.
                        _data.Summaries[SummaryType.ItemVoidTotal].Total +=
                            item.Price +
                            item.GetValueOfModifiers();
                        _data.Summaries[SummaryType.ItemVoidTotal]
                            .DayParts[dayPartId].Amount +=
                            item.Price +
                            item.GetValueOfModifiers();
                    }

                    // Voided, cleared and deleted items still add GrossSales to their revenue
                    // center; for them only the tax step below is skipped.
                    if (_data.RevenueCenters.TryGetValue(item.RevenueCenterId,
                            out Pos.Reports.SalesRecord record))
                    {
                        record.Total +=
                            item.GrossSales;

                        if (record.DayParts.TryGetValue(dayPartId,
                                out var dayPart))
                        {
                            dayPart.Amount +=
                                item.GrossSales;
                        }
                    }
                    // Items taken off the order contribute no tax.
                    if (item.Cleared ||
                        item.Deleted ||
                        item.Voided) continue;

                    // Each tax total is looked up in _data.Taxes by its key, and totals whose key
                    // has no record are skipped.
                    var taxTotalsByTypeY = item.TaxTotalsByTypeAndDisplayName(_reportFacade.Taxes);

                    foreach(var tTByTypeKVP in taxTotalsByTypeY)
                    {
                        if (!_data.Taxes.TryGetValue(tTByTypeKVP.Key, out record))
                        {
                            continue;
                        }
                        record.Total += tTByTypeKVP.Value.Amount;

                        if (record.DayParts.TryGetValue(dayPartId, out var dayPart))
                        {
                            dayPart.Amount += tTByTypeKVP.Value.Amount;
                        }
                    }
                }

                // Gift Card Revenue Center Records
                var giftCards = order.Items.OfType<HistoricalOrderGiftCard>().ToList();
                // Gift cards only feed revenue centers here; no tax is taken from them.
                foreach (HistoricalOrderGiftCard giftCard in giftCards)
                {
                    if (_data.RevenueCenters.TryGetValue(giftCard.RevenueCenterId,
                            out Pos.Reports.SalesRecord record))
                    {
                        record.Total +=
                            giftCard.GrossSales;

                        if (record.DayParts.TryGetValue(dayPartId,
                                out var dayPart))
                        {
                            // The revenue center total and the day part both take GrossSales.
                            dayPart.Amount +=
                                giftCard.GrossSales;
                        }
                    }
                }

                // Deposits
                foreach (HistoricalDeposit revDepSum in order.Deposits)
                {
                    // Order deposits add to RevDepSumTotal for every order, refund or not.
                    _data.Summaries[SummaryType.RevDepSumTotal].Total +=
                        revDepSum.Amount;
                    _data.Summaries[SummaryType.RevDepSumTotal].DayParts[dayPartId].Amount +=
                        revDepSum.Amount;
                }

                // Discounts
                foreach (HistoricalDiscount historicalDiscount in order.Discounts)
                {
                    // The summary discount total is signed by IsRefund: a discount of 5 on a
                    // refund lowers DiscountTotal by 5.
                    if (!order.IsRefund)
                    {
                        _data.Summaries[SummaryType.DiscountTotal].Total +=
                            historicalDiscount.Amount;
                        _data.Summaries[SummaryType.DiscountTotal]
                            .DayParts[dayPartId].Amount +=
                            historicalDiscount.Amount;
                    }
                    else
                    {
                        _data.Summaries[SummaryType.DiscountTotal].Total -=
                            historicalDiscount.Amount;
                        _data.Summaries[SummaryType.DiscountTotal]
                            .DayParts[dayPartId].Amount -=
                            historicalDiscount.Amount;
                    }

                    // The per-discount record is updated only for discounts that have a record,
                    // and it adds the amount as given.
                    if (_data.Discounts.TryGetValue(historicalDiscount.DiscountId,
                            out Pos.Reports.SalesRecord record))
                    {
                        record.Total +=
                            historicalDiscount.Amount;

                        if (record.DayParts.TryGetValue(dayPartId,
                                out var dayPart))
                        {
                            dayPart.Amount +=
                                historicalDiscount.Amount;
                        }
                    }
                }

                // Donations
                foreach (HistoricalDonation donation in order.Donations)
                {
                    // Donations add to DonationsTotal for every order.
                    _data.Summaries[SummaryType.DonationsTotal].Total +=
                        donation.Amount;
                    _data.Summaries[SummaryType.DonationsTotal].DayParts[dayPartId].Amount +=
                        donation.Amount;
                }

                // Promotions  We want to exclude M&I Deposit Bonus type promotions.
                foreach (HistoricalPromotion promotion in order.Promotions)
                {
                    var promotionType = _reportFacade.Promotions.GetTypeById(promotion.PromotionId);
                    if (promotionType == PromotionType.MenusDepositBonusAmount)
                    {
                        continue;
                    }

                    // The remaining promotions are signed by IsRefund the same way as discounts.
                    if (!order.IsRefund)
                    {
                        _data.Summaries[SummaryType.PromotionTotal].Total +=
                            promotion.Amount;
                        _data.Summaries[SummaryType.PromotionTotal]
                            .DayParts[dayPartId].Amount +=
                            promotion.Amount;
                    }
                    else
                    {
                        _data.Summaries[SummaryType.PromotionTotal].Total -=
                            promotion.Amount;
                        _data.Summaries[SummaryType.PromotionTotal]
                            .DayParts[dayPartId].Amount -=
                            promotion.Amount;
                    }
                }

                // Payments
                var validTransactionPayments = order.Payments.Where(
                        i => i.BusinessDate == _reportFacade.BusinessDate &&
                            !i.Deleted &&
                            !processedOrderDepositPaymentIds.Contains(order.Id, i.PaymentId) &&
                            !i.Details.Any(x => !string.IsNullOrEmpty(x.AuthorizationCode)
                                                ? x.AuthorizationCode.Contains(preAuthNotation)
                                                : false))
                    .ToList();

                // Surcharges
                foreach (HistoricalSurcharge surcharge in order.Surcharges)
                {
                    // The surcharge's type decides whether it counts as a cover or a service fee;
                    // a surcharge whose definition is not found adds to neither, but its taxes are
                    // still summed below.
                    var historicalSurcharge = _reportFacade.Surcharges.GetById(surcharge.SurchargeId);
                    if (historicalSurcharge != null)
                    {
                        // Sum Covers/ Service Fees
                        if (historicalSurcharge.Type == SurchargeType.Gratuity)
                        {
                            _data.Summaries[SummaryType.CoverTotal].DayParts[dayPartId].Amount +=
                                surcharge.Amount;
                            _data.Summaries[SummaryType.CoverTotal].Total +=
                                surcharge.Amount;
                        }
                        else // historicalSurcharge.Type == SurchargeType.Service
                        {
                            _data.Summaries[SummaryType.ServiceFeeTotal].DayParts[dayPartId].Amount +=
                                surcharge.Amount;
                            _data.Summaries[SummaryType.ServiceFeeTotal].Total +=
                                surcharge.Amount;
                        }
                    }

                    // Sum SurchargeTax
                    foreach (var sTByTypeKVP in surcharge.TaxTotalsByTypeAndDisplayName(_reportFacade.Taxes))
                    {
                        // Surcharge taxes feed the same tax records as item taxes and follow the
                        // same lookup-and-skip rule.
                        if (!_data.Taxes.TryGetValue(sTByTypeKVP.Key, out Pos.Reports.SalesRecord record))
                        {
                            continue;
                        }
                        record.Total += sTByTypeKVP.Value.Amount;

                        if (record.DayParts.TryGetValue(dayPartId, out var dayPart))
                        {
                            dayPart.Amount += sTByTypeKVP.Value.Amount;
                        }
                    }
                }

                // Payment summaries (tips, cash balance, change, card sales) are counted only when
                // the order has a gift card or at least one item that is not voided, cleared or
                // deleted; the tender totals below have no such condition.
                if (giftCards.Count > 0 ||
                    items.Where(i => !i.Voided &&
                                     !i.Cleared &&
                                     !i.Deleted).Count() > 0)
                {
                    // validTransactionPayments holds the order's payments for the facade's
                    // business date that are not deleted, were not already counted as a
                    // future-date deposit, and have no detail whose authorization code contains
                    // preAuthNotation.
                    foreach (HistoricalPayment payment in validTransactionPayments)
                    {
                        var tender = _reportFacade.Tenders.GetById(payment.TenderId);
                        var totals = payment.GetTotals();
                        // The net amount is the amount tendered minus change: paying 20 with 5 in
                        // change gives 15.
                        decimal amount = totals.Amount - totals.Change;

                        // A payment whose tender is not found adds nothing to these summaries.
                        if (tender != null)
                        {
                            // Tips on any tender raise both TipsTotal and the cash balance.
                            decimal tipAmount = totals.TipAmount;

                            _data.Summaries[SummaryType.CashBalanceTotal].Total += tipAmount;
                            _data.Summaries[SummaryType.TipsTotal].Total += tipAmount;
                            _data.Summaries[SummaryType.CashBalanceTotal].DayParts[dayPartId].Amount += tipAmount;
                            _data.Summaries[SummaryType.TipsTotal].DayParts[dayPartId].Amount += tipAmount;

                            // For cash, the net amount and the tip also go into the cash balance
                            // and cash tips.
                            if (tender.Type == TenderType.Cash)
                            {
                                _data.Summaries[SummaryType.CashBalanceTotal].Total += amount;
                                _data.Summaries[SummaryType.CashBalanceTotal].DayParts[dayPartId].Amount += amount;
                                _data.Summaries[SummaryType.CashTipsTotal].Total += tipAmount;
                                _data.Summaries[SummaryType.CashTipsTotal].DayParts[dayPartId].Amount += tipAmount;
                            }
                            else
                            {
                                // For any non-cash tender, change handed back lowers the cash
                                // balance and counts in ChangesTotal, while the net amount counts
                                // as card sales; a card payment of 50 with 10 in change adds 10 to
                                // ChangesTotal, takes 10 from the cash balance and adds 40 to
                                // CreditCardSalesTotal.
                                _data.Summaries[SummaryType.ChangesTotal].Total += totals.Change;
                                _data.Summaries[SummaryType.CashBalanceTotal].Total -= totals.Change;

                                _data.Summaries[SummaryType.CreditCardSalesTotal].Total += amount;

                                _data.Summaries[SummaryType.ChangesTotal].DayParts[dayPartId].Amount +=
                                    totals.Change;
                                _data.Summaries[SummaryType.CashBalanceTotal].DayParts[dayPartId].Amount -=
                                    totals.Change;

                                _data.Summaries[SummaryType.CreditCardSalesTotal].DayParts[dayPartId].Amount +=
                                    amount;
                            }
                        }
                    }
                }

                // Tenders
                foreach (
                    HistoricalPayment tender in 
                    validTransactionPayments)
                {
                    // Each valid payment adds its net amount to its tender record in the order's
                    // day part.
                    var totals = tender.GetTotals();
                    decimal amount = totals.Amount - totals.Change;
                    int tenderId = tender.TenderId;

                    var tnd = _reportFacade.Tenders.GetById(tender.TenderId);
                    if (tnd != null && tnd.Type == TenderType.Cash)
                    {
                        // Replace cash tender id with the default cash tender id
                        // when the in the scenario that a customer pays a future
                        // cash deposit with cash, i.e., type and amount in the
                        // on account indicate cash, but the previous search will
                        // return null because a tender record for the cash 
                        // payment has yet to be record for the business
                        // date specified based on the business being in late night.

                        tenderId = cashTenderId;
                    }

                    // A payment whose tender id, after redirection, has no record is left out of
                    // tender totals.
                    if (_data.Tenders.TryGetValue(tenderId,
                            out Pos.Reports.SalesRecord record))
                    {
                        record.Total += amount;

                        if (record.DayParts.TryGetValue(dayPartId,
                                out var dayPart))
                        {
                            dayPart.Amount += amount;
                        }
                    }
                }

                // Orders with owner id 0 add to no employee; any other owner gets a record on
                // first sight, with every day part bucket, and then receives the order's gross
                // sales.
                if (order.OwnerEmployeeId != 0)
                {
                    if (!_data.Employees.TryGetValue(order.OwnerEmployeeId,
                            out Pos.Reports.SalesRecord record))
                    {
                        record = new Pos.Reports.SalesRecord(order.OwnerEmployeeId);

                        _dayPartIds.ForEach(i => record.DayParts[i] = new RecordDayPart(i));

                        _data.Employees.Add(order.OwnerEmployeeId, record);
                    }

                    record.Total +=
                        order.GrossSales;
                    record.DayParts[dayPartId].Amount +=
                        order.GrossSales;
                }
            }

            // GrossAveragePerOrder is net sales divided by order count, set only when the count is
            // positive so there is no division by zero; 500 in net sales over 20 orders gives 25.
            if (_data.Summaries[SummaryType.OrderTotal].Total > 0)
            {
                _data.Summaries[SummaryType.GrossAveragePerOrder].Total =
                    _data.Summaries[SummaryType.NetSalesTotal].Total /
                    _data.Summaries[SummaryType.OrderTotal].Total;
            }

            // The same division is done per day part; a day part with no orders has its average
            // left unchanged.
            foreach (int dayPartId in _dayPartIds)
            {
                if (_data.Summaries[SummaryType.OrderTotal].DayParts[dayPartId].Amount > 0)
                {
                    _data.Summaries[SummaryType.GrossAveragePerOrder].DayParts[dayPartId].Amount =
                        _data.Summaries[SummaryType.NetSalesTotal].DayParts[dayPartId].Amount /
                        _data.Summaries[SummaryType.OrderTotal].DayParts[dayPartId].Amount;
                }
            }

            return _data;
        }

        /// <summary>
        /// The criteria are not used; the business date and all data come from the facade.
        /// </summary>
        public override ReportData GenerateReport(ReportCriteriaBase reportCriteria)
        {
            return GenerateSales();
        }
    }
}
