/*
 * Builds one business day's sales summary for the register and prints it. Generate collects
 * historical tills, parties, future-date order deposits and the week's shifts from the report
 * facade. GenerateDailySalesSummary then folds them into one DailySalesData: tills feed drawer
 * cash and paid-ins/outs, future-date deposits feed deposit totals and tender rows, each order
 * feeds sales totals and the detail rows, and shifts on the business date feed labor. Detail rows
 * are found by a linear scan of their list and added only when the scan finds no row with that id.
 * GeneratePrintJob hands the finished data to the facade for the current register terminal.
 */
using Syrator.Collections.Generic;
using Syrator.Foundation;
using Pos.Clients;
using Pos.Historical;
using Pos.Ordering;
using Pos.Reporting;
using Pos.Reports;
using Pos.State.Labor;
using Shift = Pos.State.Labor.Shift;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Register.Reports
{
    /// <summary>
    /// Report generator for the daily sales summary; all data access goes through the facade held
    /// by the base class.
    /// </summary>
    public class DailySalesSummaryReportGenerator : ReportGenerator
    {
        public DailySalesSummaryReportGenerator(IReportFacade reportDataProvider)
            : base(reportDataProvider)
        {
        }

        #region Local

        /// <summary>
        /// Gathers every input for the facade's business date. Shifts are fetched for the whole
        /// accounting week that holds that date, using the configured first day of week, one
        /// employee at a time. They are narrowed to the business date later, in the shift loop of
        /// GenerateDailySalesSummary.
        /// </summary>
        private DailySalesData Generate()
        {
            var parties = _reportFacade.GetHistoricalParties();
            var tills = _reportFacade.GetHistoricalTills();
            var futureDateOrderDeposits = _reportFacade.GetFutureDateOrderDeposits();
            var weekStartDate = _reportFacade.GetWeekStartDate(_reportFacade.BusinessDate, _reportFacade.Options.Accounting.FirstDayOfWeek);
            var weekEndDate = _reportFacade.GetWeekEndDate(_reportFacade.BusinessDate, _reportFacade.Options.Accounting.FirstDayOfWeek);
            DateRange range = new DateRange(weekStartDate, weekEndDate);
            // Collects the shifts of every employee found for the week; only its Values are passed
            // on.
            var allShifts = new Shifts();
            var employeeIds = _reportFacade.GetEmployeesWithShifts(range);
            foreach (var employeeId in employeeIds)
            {
                allShifts.AddRange(_reportFacade.GetShiftsForEmployee(employeeId, range));
            }

            return GenerateDailySalesSummary(_reportFacade.BusinessDate, tills, parties, allShifts.Values, futureDateOrderDeposits);
        }

        /// <summary>
        /// A payment with any detail whose authorization code contains this text is left out of the
        /// tender totals.
        /// </summary>
        private const string preAuthNotation = "PreAuth";

        /// <summary>
        /// Runs the tills, then the future-date deposits, then the orders, then the shifts. The
        /// deposits must come before the orders because they fill the lookup that the payments
        /// filter reads. All money totals are summed with +=, so each starts from whatever
        /// DailySalesData holds when it is created.
        /// </summary>
        private DailySalesData GenerateDailySalesSummary(DateTime businessDate, IEnumerable<HistoricalTill> tills, IEnumerable<HistoricalParty> parties, IEnumerable<Shift> shifts, IEnumerable<FutureDateOrderDeposit> futureDateOrderDeposits)
        {
            DailySalesData returnData = new DailySalesData()
            {
                DiscountDetails = new DailyDiscountDetails(),
                DonationDetails = new DailyDonationDetails(),
                PromotionDetails = new DailyPromotionDetails(),
                RevenueCenterDetails = new DailyRevenueCenterDetails(),
                TaxDetails = new DailyTaxDetails(),
                TenderDetails = new DailyTenderDetails()
            };


            // Looked up once so change returned on a non-cash payment can be booked on the cash
            // tender's row as cash back.
            int cashTenderId = _reportFacade.Tenders.GetCashTenderId();

            foreach (var till in tills)
            {
                // No-sale counts and paid-ins/outs count for every till. Declared cash and
                // starting bank count only for tills that have a checkout time.
                returnData.NoSaleCount += till.NoSaleCount;
                if (till.CheckoutTime != DateTime.MinValue)
                {
                    // When the declared figure includes the bank, the bank is taken out so that
                    // only takings are added. For example, 350 declared with a 100 bank adds 250.
                    if (_reportFacade.Options.Accounting.DrawerCheckout.DeclaredCashIncludesBank)
                    {
                        returnData.DeclaredCash += (till.DeclaredCash - till.StartingBank);
                    }
                    else
                    {
                        returnData.DeclaredCash += till.DeclaredCash;
                    }

                    returnData.StartingBank += till.StartingBank;
                }

                foreach (var paidInOut in till.PaidInOuts)
                {
                    // Any account type other than CashIn is treated as a paid-out.
                    if (paidInOut.AccountType == PettyAccountType.CashIn)
                    {
                        returnData.PaidIn += paidInOut.Amount;
                    }
                    else
                    {
                        returnData.PaidOut += paidInOut.Amount;
                    }
                }
            }

            // Holds the (order id, payment id) pair of each deposit taken. The payments filter
            // below skips those payments, so each deposit lands on its tender row only once.
            OrderComponentIdLookup processedOrderDepositPaymentIds = new OrderComponentIdLookup();

            foreach (var fd in futureDateOrderDeposits)
            {
                Tender tender = _reportFacade.Tenders.GetById(fd.TenderId);
                // A tender id that resolves to no tender, or to a non-cash tender, still counts
                // toward the overall deposit totals but not toward cash accepted.
                if (tender != null && tender.Type == TenderType.Cash)
                {
                    returnData.CashDepositsAccepted += fd.Amount;
                }

                returnData.DepositsTakenAmount += fd.Amount;
                // The deposit count is signed. Two deposits of 20 plus one of -20 give a count of
                // 1 and an amount of 20.
                if (fd.Amount >= 0.0m)
                {
                    returnData.DepositsTakenCount++;
                }
                else
                {
                    returnData.DepositsTakenCount--;
                }

                // Each deposit also goes on its tender's row. There the count rises whatever the
                // sign of the amount.
                DailyTenderDetail dailyTenderDetail = GetTenderDetail(returnData, _reportFacade.Tenders, fd.TenderId);
                dailyTenderDetail.Count++;
                dailyTenderDetail.Amount += fd.Amount;

                processedOrderDepositPaymentIds.Add(fd.OrderId, fd.PaymentId);
            }

            // On an existing revenue-center or destination row, an item's count is added only when
            // that row type's tracker accepts the key (location, business date, split item id, row
            // id). The amount is always added. The two trackers are kept apart, so the same split
            // item is judged separately for each row type.
            var guestCountSplitTracker = new ReportSplitItemTracker();
            var itemCountTracker = new ReportSplitItemTracker();

            foreach (var party in parties)
            {
                foreach (var order in party.Orders)
                {
                    returnData.GuestCount += order.GuestCount;
                    returnData.TaxAmount += order.Tax;
                    returnData.GrossSales += order.GrossSales;
                    returnData.GrossSalesAdj += order.GrossSalesAdj;
                    returnData.NetSales += order.NetSales;
                    returnData.TotalSales += order.TotalSales;
                    returnData.Sales += order.Sales;
                    returnData.Rounding += order.Rounding;

                    // Refunds accumulates the negation of what CalculateRefund(false) returns.
                    if (order.IsRefund)
                    {
                        returnData.Refunds -= order.CalculateRefund(false);
                    }

                    returnData.OrderCount += order.OrderCount;

                    // Section rows count orders, not items, and sum each order's net sales.
                    bool sectionExists = false;
                    foreach (var section in returnData.SectionDetails)
                    {
                        if (section.SectionId == order.SectionId)
                        {
                            sectionExists = true;
                            section.Amount += order.NetSales;
                            section.Count++;
                        }
                    }

                    if (!sectionExists)
                    {
                        DailySectionDetail newDetail = new DailySectionDetail()
                        {
                            SectionId = order.SectionId,
                            Name = _reportFacade.Sections.GetNameById(order.SectionId),
                            Count = 1,
                            Amount = order.NetSales
                        };

                        returnData.SectionDetails.Add(newDetail);
                    }

                    // Only HistoricalItem entries count here; gift card lines are handled in their
                    // own loop below. Cleared or deleted items are skipped entirely. Voided items
                    // add to VoidAmount and also still reach the detail rows below.
                    foreach (var item in order.Items.OfType<HistoricalItem>())
                    {
                        if (!item.Cleared && !item.Deleted)
                        {
                            if (item.Voided)
                            {
                                // The void amount is the item price plus the value of its
                                // modifiers, not its net sales.
                                returnData.VoidAmount += item.Price + item.GetValueOfModifiers();
                            }

                            // Non-revenue items add to NonRevenueItemSales only. They get no
                            // revenue-center, destination or tax rows.
                            if (item.NonRevenueItem)
                            {
                                //not added to detail, but added to total for reconciliation
                                returnData.NonRevenueItemSales += item.NetSales;
                            }
                            else
                            {

                                bool centerExists = false;
                                foreach (var center in returnData.RevenueCenterDetails)
                                {
                                    if (center.RevenueCenterId == item.RevenueCenterId)
                                    {
                                        centerExists = true;
                                        center.Amount += item.NetSales;

                                        // Only later items on an existing row pass through the
                                        // tracker. The item that creates a row sets its count
                                        // directly, without consulting the tracker.
                                        if (guestCountSplitTracker.CanAdd(order.LocationId, order.BusinessDate, item.SplitItemId, item.RevenueCenterId))
                                        {
                                            center.Count += item.ItemCount;
                                        }
                                    }
                                }

                                if (!centerExists)
                                {
                                    var rev = _reportFacade.RevenueCenters.GetNameById(item.RevenueCenterId);

                                    DailyRevenueCenterDetail newDetail = new DailyRevenueCenterDetail()
                                    {
                                        RevenueCenterId = item.RevenueCenterId,
                                        Name = rev,
                                        Count = (int)item.ItemCount,
                                        Amount = item.NetSales
                                    };

                                    returnData.RevenueCenterDetails.Add(newDetail);
                                }

                                //Pulling in Destination Details
                                bool destinationExists = false;
                                foreach (var destination in returnData.DestinationDetails)
                                {
                                    if (destination.DestinationId == item.DestinationId)
                                    {
                                        destinationExists = true;
                                        destination.Amount += item.NetSales;

                                        if (itemCountTracker.CanAdd(order.LocationId, order.BusinessDate, item.SplitItemId, item.DestinationId))
                                        {
                                            destination.Count += item.ItemCount;
                                        }
                                    }
                                }

                                if (!destinationExists)
                                {
                                    Destination dest = _reportFacade.Destinations.GetById(item.DestinationId);
                                    // An unknown destination id still gets its own row under its
                                    // id, named "Unknown".
                                    if (dest == null)
                                    {
                                        dest = new Destination() { Name = "Unknown" };
                                    }

                                    DailyDestinationDetail newDetail = new DailyDestinationDetail()
                                    {
                                        DestinationId = item.DestinationId,
                                        Name = dest.Name,
                                        Count = (int)item.ItemCount,
                                        Amount = item.NetSales
                                    };

                                    returnData.DestinationDetails.Add(newDetail);
                                }

                                // Tax rows are keyed by the string keys of
                                // TaxTotalsByTypeAndDisplayName. The first sighting of a key
                                // builds its row with CreateDailyTaxDetail. Each later item
                                // carrying that key adds its amount and raises the count by one.
                                foreach (KeyValuePair<string, AmountGroup> kvp in item.TaxTotalsByTypeAndDisplayName(_reportFacade.Taxes))
                                {
                                    bool taxExists = false;
                                    foreach (var taxDetail in returnData.TaxDetails)
                                    {
                                        if (taxDetail.Id == kvp.Key)
                                        {
                                            taxExists = true;
                                            taxDetail.Amount += kvp.Value.Amount;
                                            taxDetail.Count += 1;
                                        }
                                    }

                                    if (!taxExists)
                                    {
                                        returnData.TaxDetails.Add(kvp.Value.CreateDailyTaxDetail());
                                    }
                                }
                            }
                        }
                    }

                    // Gift card lines are classified by the catalog item's GiftCardItemType. A
                    // line whose item isn't in the catalog, or whose type is none of the three
                    // cases, adds nothing.
                    foreach (HistoricalOrderGiftCard gco in order.Items.OfType<HistoricalOrderGiftCard>())
                    {
                        var item = _reportFacade.Items.GetById(gco.ItemId);
                        if (item != null)
                        {
                            switch (item.GiftCardItemType)
                            {
                                case GiftCardItemType.CashOut:
                                    returnData.GiftCardCashOutCount++;
                                    returnData.GiftCardCashOutAmount += gco.Price;
                                    break;
                                case GiftCardItemType.Issue:
                                    returnData.GiftCardIssueCount++;
                                    returnData.GiftCardIssueAmount += gco.Price;
                                    break;
                                case GiftCardItemType.Reload:
                                    returnData.GiftCardReloadCount++;
                                    returnData.GiftCardReloadAmount += gco.Price;
                                    break;
                            }
                        }
                    }

                    // Deposits redeemed on this order go on their tender's row, with tips, and
                    // into the redeemed totals. Their count and amount are not negated for
                    // refunds.
                    foreach (HistoricalDeposit deposit in order.Deposits)
                    {
                        DailyTenderDetail dailyTenderDetail = GetTenderDetail(returnData, _reportFacade.Tenders, deposit.TenderId);
                        dailyTenderDetail.Count++;
                        dailyTenderDetail.Amount += deposit.Amount;
                        dailyTenderDetail.TipAmount += deposit.TipAmount;
                        returnData.DepositsRedeemedCount++;
                        returnData.DepositsRedeemedAmount += deposit.Amount;
                    }

                    foreach (var discount in order.Discounts)
                    {
                        // Like donations, surcharges and promotions, discounts flip the
                        // top-level total on refunds.
                        if (!order.IsRefund)
                        {
                            returnData.Discounts += discount.Amount;
                        }
                        else
                        {
                            returnData.Discounts -= discount.Amount;
                        }

                        // As with the total, a refund reverses the detail row: the count drops by
                        // one and the amount is subtracted.
                        bool discountExists = false;
                        foreach (var discDetail in returnData.DiscountDetails)
                        {
                            if (discDetail.DiscountId == discount.DiscountId)
                            {
                                discountExists = true;
                                if (!order.IsRefund)
                                {
                                    discDetail.Count++;
                                    discDetail.Amount += discount.Amount;
                                }
                                else
                                {
                                    discDetail.Count--;
                                    discDetail.Amount -= discount.Amount;
                                }
                            }
                        }

                        if (!discountExists)
                        {
                            int count;
                            decimal amount;
                            // A discount first seen on a refund starts its row negative. For
                            // example, a 5.00 discount gives a count of -1 and an amount of -5.00.
                            if (!order.IsRefund)
                            {
                                count = 1;
                                amount = discount.Amount;
                            }
                            else
                            {
                                count = -1;
                                amount = -1 * discount.Amount;
                            }

                            returnData.DiscountDetails.Add(new DailyDiscountDetail()
                            {
                                DiscountId = discount.DiscountId,
                                Name = discount.Name,
                                Count = count,
                                Amount = amount
                            });
                        }
                    }

                    foreach (var donation in order.Donations)
                    {
                        // The donation total and the donation detail below are both negated
                        // for refunds.
                        returnData.Donations += order.IsRefund ? -1 * donation.Amount : donation.Amount;

                        bool donationExists = false;
                        foreach (var donationDetail in returnData.DonationDetails)
                        {
                            if (donationDetail.CharityId == donation.CharityId)
                            {
                                donationExists = true;
                                if (!order.IsRefund)
                                {
                                    donationDetail.Count++;
                                    donationDetail.Amount += donation.Amount;
                                }
                                else
                                {
                                    donationDetail.Count--;
                                    donationDetail.Amount -= donation.Amount;
                                }
                            }
                        }

                        // A new donation row follows the same sign rule: a refund creates it with
                        // a count of -1 and the negated amount.
                        if (!donationExists)
                        {
                            int count;
                            decimal amount;
                            if (!order.IsRefund)
                            {
                                count = 1;
                                amount = donation.Amount;
                            }
                            else
                            {
                                count = -1;
                                amount = -1 * donation.Amount;
                            }

                            returnData.DonationDetails.Add(new DailyDonationDetail()
                            {
                                CharityId = donation.CharityId,
                                Name = donation.Name,
                                Count = count,
                                Amount = amount
                            });
                        }
                    }

                    foreach (var promo in order.Promotions)
                    {
                        // The sign-adjusted amount goes to exactly one total, chosen by promotion
                        // type: gift card promotions to GiftCardPromotionAmount, all others to
                        // Promotions. Every promotion still gets a detail row.
                        decimal adjustedPromoAmount = order.IsRefund ? -1 * promo.Amount : promo.Amount;

                        if (_reportFacade.Promotions.GetTypeById(promo.PromotionId) == PromotionType.GiftCard)
                        {
                            returnData.GiftCardPromotionAmount += adjustedPromoAmount;
                        }
                        else
                        {
                            returnData.Promotions += adjustedPromoAmount;
                        }

                        bool promoExists = false;
                        foreach (var promoDetail in returnData.PromotionDetails)
                        {
                            if (promoDetail.PromotionId == promo.PromotionId)
                            {
                                promoExists = true;
                                if (!order.IsRefund)
                                {
                                    promoDetail.Count++;
                                    promoDetail.Amount += promo.Amount;
                                }
                                else
                                {
                                    promoDetail.Count--;
                                    promoDetail.Amount -= promo.Amount;
                                }
                            }
                        }

                        if (!promoExists)
                        {
                            int count;
                            decimal amount;
                            if (!order.IsRefund)
                            {
                                count = 1;
                                amount = promo.Amount;
                            }
                            else
                            {
                                count = -1;
                                amount = -1 * promo.Amount;
                            }

                            returnData.PromotionDetails.Add(new DailyPromotionDetail()
                            {
                                PromotionId = promo.PromotionId,
                                Name = promo.Name,
                                Count = count,
                                Amount = amount
                            });
                        }
                    }

                    foreach (var surcharge in order.Surcharges)
                    {
                        // The surcharge definition supplies the type used to split totals and the
                        // name given to a new detail row.
                        Surcharge surc = _reportFacade.Surcharges.GetById(surcharge.SurchargeId);
                        decimal adjustedSurchargeAmount = order.IsRefund ? -1 * surcharge.Amount : surcharge.Amount;

                        // Every surcharge adds to Surcharges. Gratuities and service charges are
                        // also added to their own totals, and other types go only to Surcharges.
                        returnData.Surcharges += adjustedSurchargeAmount;

                        //track service charges and gratutities separately
                        if (surc.Type == SurchargeType.Gratuity)
                        {
                            returnData.Gratuities += adjustedSurchargeAmount;
                        }
                        else if (surc.Type == SurchargeType.ServiceCharge)
                        {
                            returnData.ServiceCharges += adjustedSurchargeAmount;
                        }

                        bool surchargeExists = false;
                        foreach (var surDetail in returnData.SurchargeDetails)
                        {
                            if (surDetail.SurchargeId == surcharge.SurchargeId)
                            {
                                surchargeExists = true;
                                if (!order.IsRefund)
                                {
                                    surDetail.Count++;
                                    surDetail.Amount += surcharge.Amount;
                                }
                                else
                                {
                                    surDetail.Count--;
                                    surDetail.Amount -= surcharge.Amount;
                                }
                            }
                        }

                        if (!surchargeExists)
                        {
                            int count;
                            decimal amount;
                            if (!order.IsRefund)
                            {
                                count = 1;
                                amount = surcharge.Amount;
                            }
                            else
                            {
                                count = -1;
                                amount = -1 * surcharge.Amount;
                            }

                            returnData.SurchargeDetails.Add(new DailySurchargeDetail()
                            {
                                SurchargeId = surcharge.SurchargeId,
                                Name = surc.Name,
                                Count = count,
                                Amount = amount
                            });
                        }
                    }

                    //Tenders
                    var payments = order.Payments
                            .Where(i =>
                                i.BusinessDate == businessDate &&
                                i.Deleted == false &&
                                !processedOrderDepositPaymentIds.Contains(((Ordering.OrderBase)order).Id, i.PaymentId) &&
                                !i.Details.Any(x => !string.IsNullOrEmpty(x.AuthorizationCode) && x.AuthorizationCode.Contains(preAuthNotation)));
                    // Payments are counted only when they are dated on the report's business date
                    // and not deleted. They must also not be already counted as a future-date
                    // deposit, and have no pre-auth detail.
                    foreach (HistoricalPayment payment in payments)
                    {
                        Tender tender = _reportFacade.Tenders.GetById(payment.TenderId);
                        DailyTenderDetail dailyTenderDetail = GetTenderDetail(returnData, _reportFacade.Tenders, payment.TenderId);
                        // GetTotals is called with null; the amount, tip and change used below all
                        // come from this result.
                        HistoricalPaymentTotal paymentTotals = payment.GetTotals(null);
                        dailyTenderDetail.Count++;
                        dailyTenderDetail.Amount += paymentTotals.Amount;
                        dailyTenderDetail.TipAmount += paymentTotals.TipAmount;
                        // The tender row takes the gross amount while the cash/non-cash totals
                        // take net of change. For example, a 60 card payment with 20 change adds
                        // 60 to the card row and 40 to NonCashPayments, and puts 20 of change on
                        // the cash row and in CashBack.
                        decimal netPaymentAmount = paymentTotals.Amount - paymentTotals.Change;

                        if (tender.Type == TenderType.Cash)
                        {
                            returnData.CashPayments += netPaymentAmount;
                            dailyTenderDetail.Change += paymentTotals.Change;
                        }
                        else
                        {
                            returnData.NonCashPayments += netPaymentAmount;

                            if (paymentTotals.Change != 0)
                            {
                                dailyTenderDetail = GetTenderDetail(returnData, _reportFacade.Tenders, cashTenderId);
                                dailyTenderDetail.Change += paymentTotals.Change;
                                returnData.CashBack += paymentTotals.Change;
                            }
                        }
                    }
                }
            }

            foreach (var shift in shifts)
            {
                // Shifts were loaded for the whole week; only this business day's labour is
                // reported, and deleted shifts are not.
                if (shift.BusinessDate != businessDate || shift.Deleted)
                    continue;

                // A job id that finds no job does not exclude the shift.
                var job = _reportFacade.Jobs.GetById(shift.JobId);

                // Skip shifts on jobs that are excluded from sales and labor reports
                if (job != null && job.ExcludeOnSalesAndLaborReports)
                    continue;

                // Minutes are summed across all pay factors. Wages are computed separately for
                // each factor's minutes at the shift's pay rate by the facade.
                var minutesWorked = shift.MinutesWorked.MinutesByFactor;
                foreach (var kvp in minutesWorked)
                {
                    returnData.LaborMinutes += kvp.Value;
                    returnData.LaborDollars += _reportFacade.CalculateGrossWages(kvp.Value, shift.PayRate, kvp.Key);
                }
            }

            return returnData;
        }

        #endregion

        /// <summary>
        /// Returns null when the facade has no current terminal. reportData must be a
        /// DailySalesData.
        /// </summary>
        public override PrintJob GeneratePrintJob(Pos.Reports.ReportData reportData)
        {
            RegisterTerminal registerTerminal = ((RegisterTerminal)_reportFacade.CurrentTerminal);
            if (registerTerminal != null)
            {
                return _reportFacade.CreateDailySalesReport(registerTerminal.Id, registerTerminal.LocalPrinterId, (DailySalesData)reportData);
            }

            return null;
        }

        /// <summary>
        /// The criteria are ignored; the report is always built for the facade's current business
        /// date.
        /// </summary>
        public override Pos.Reports.ReportData GenerateReport(ReportCriteriaBase reportCriteria)
        {
            return Generate();
        }

        /// <summary>
        /// Returns the day's detail row for a tender, creating it on first use from the tender
        /// list; a tender no longer in the list gives a row with no type and an empty name.
        /// </summary>
        private DailyTenderDetail GetTenderDetail(DailySalesData data, Tenders tenders, int tenderId)
        {
            // Linear search, so each tender id gets one row within a report.
            var detail = data.TenderDetails.FirstOrDefault(i => i.TenderId == tenderId);
            if (detail == null)
            {
                Tender tender = tenders.GetById(tenderId);
                detail = new DailyTenderDetail()
                {
                    TenderId = tenderId,
                    TenderType = tender?.Type ?? default(TenderType),
                    TenderName = tender?.Name ?? string.Empty
                };

                data.TenderDetails.Add(detail);
            }

            return detail;
        }
    }
}
