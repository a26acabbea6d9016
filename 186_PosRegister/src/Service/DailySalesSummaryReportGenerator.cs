/*
 * Builds the register's daily sales summary for the current business date and turns it into a
 * print job for the current terminal. GenerateReport calls Generate, which gathers tills, parties,
 * future-date order deposits and the week's labor shifts. Generate passes them to
 * GenerateDailySalesSummary, which folds them into one DailySalesData. Most detail lists (tenders,
 * sections, revenue centers, destinations, taxes, discounts, donations, promotions, surcharges)
 * are built by a linear search on id, adding a new row the first time an id appears. Future-date
 * deposits are processed before orders so their payments can be left out of the order payment
 * totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pos.Clients;
using Pos.Historical;
using Pos.Labor;
using Pos.Ordering;
using Pos.Reporting;
using Pos.Reports;
using Pos.Settings;
using Pos.Windows;
using Pos.Register.Printing;
using Pos.State.Labor;

using Pos.Register.Interfaces.LaborService;
using Syrator.Collections.Generic;
using Syrator.Foundation;
using Syrator.Services;

namespace Pos.Register.Service
{
    /// <summary>
    /// Report generator for the daily sales summary; it keeps no state between calls, and each
    /// report is rebuilt from the data sources.
    /// </summary>
    internal class DailySalesSummaryReportGenerator : ReportGenerator
    {
        /// <summary>
        /// Collects every input for the summary and delegates the arithmetic. Shifts are gathered
        /// for the whole accounting week, but only shifts whose business date equals the current
        /// business date reach the labor totals.
        /// </summary>
        private DailySalesData Generate()
        {
            var clientInterface = PosWindowsClient.ClientInterface;
            var settings = PosWindowsClient.ClientInterface.Settings;
            var parties = DataAccessHelper.GetParties();
            var tills = DataAccessHelper.GetTills();
            var futureDateOrderDeposits = DataAccessHelper.GetFutureDateOrderDeposits();
            // Get shifts for the entire week using the location defined week start date
            var weekStart = Syrator.DateTimeHelper.GetWeekStartDate(clientInterface.BusinessDate, settings.Options.Accounting.FirstDayOfWeek);
            // Start and end are both derived from the same business date and first-day-of-week
            // setting, so the range covers the single week that contains the business date.
            var weekEnd = Syrator.DateTimeHelper.GetWeekEndDate(clientInterface.BusinessDate, settings.Options.Accounting.FirstDayOfWeek);
            var dateRange = new DateRange(weekStart, weekEnd);
            // The shift service is resolved from the shared service provider each time a report is
            // generated.
            var shiftService = Syrator.Services.ServiceProvider.Instance.GetService<IShiftService>();
            var shifts = new Shifts();
            // Shifts are fetched one employee at a time, only for employees the service reports as
            // having shifts in the range.
            foreach (var employeeId in shiftService.GetEmployeesWithShifts(dateRange))
            {
                var employeeShifts = shiftService.GetShiftsForEmployee(employeeId, dateRange);
                shifts.AddRange(employeeShifts);
            }

            // Only the business date from the client interface is passed on; it is used both to
            // filter payments and to pick which shifts count toward labor.
            return GenerateDailySalesSummary(clientInterface.BusinessDate, settings, tills, parties, shifts.Values, futureDateOrderDeposits);
        }

        private DailySalesData GenerateDailySalesSummary(DateTime businessDate, ILocationSettings settings,
                IEnumerable<HistoricalTill> tills, IEnumerable<HistoricalParty> parties, IEnumerable<Shift> shifts,
                IEnumerable<FutureDateOrderDeposit> futureDateOrderDeposits)
        {
            // These six detail collections are created here. SectionDetails, DestinationDetails
            // and SurchargeDetails are not assigned here but are read and added to below.
            var data = new DailySalesData
            {
                DiscountDetails = new DailyDiscountDetails(),
                DonationDetails = new DailyDonationDetails(),
                PromotionDetails = new DailyPromotionDetails(),
                RevenueCenterDetails = new DailyRevenueCenterDetails(),
                TaxDetails = new DailyTaxDetails(),
                TenderDetails = new DailyTenderDetails()
            };
            // Looked up once so that cash back from non-cash payments can be booked as change on
            // the cash tender's row.
            var cashTenderId = settings.Tenders.GetCashTenderId();

            foreach (var till in tills)
            {
                // No-sale counts are taken from every till, whether or not it has been checked
                // out.
                data.NoSaleCount += till.NoSaleCount;
                // A till with no checkout time (DateTime.MinValue) adds nothing to declared cash
                // or starting bank, so open drawers are left out of those totals.
                if (till.CheckoutTime != DateTime.MinValue)
                {
                    // Example: DeclaredCash 300 and StartingBank 100. With the setting on, 200 is
                    // added to DeclaredCash; with it off, 300 is added. StartingBank gets 100
                    // either way.
                    if (settings.Options.Accounting.DrawerCheckout.DeclaredCashIncludesBank)
                    {
                        data.DeclaredCash += till.DeclaredCash - till.StartingBank;
                    }
                    else
                    {
                        data.DeclaredCash += till.DeclaredCash;
                    }
                    data.StartingBank += till.StartingBank;
                }

                // Only CashIn entries count as paid in; any other account type is added to
                // PaidOut.
                foreach (var inOut in till.PaidInOuts.Cast<HistoricalPaidInOut>())
                {
                    if (inOut.AccountType == PettyAccountType.CashIn)
                    {
                        data.PaidIn += inOut.Amount;
                    }
                    else
                    {
                        data.PaidOut += inOut.Amount;
                    }
                }
            }

            // Records the (order id, payment id) pair of each future-date deposit. Later the order
            // payment filter skips these pairs, so deposit money is not counted a second time in
            // the tender rows.
            var processedOrderDepositPaymentIds = new OrderComponentIdLookup();

            //Update the DailySalesData object with the totals for the FutureData deposits taken
            foreach (FutureDateOrderDeposit fdDeposit in futureDateOrderDeposits)
            {
                
                // May be null when the tender id is not in the location settings; both uses below
                // allow for that.
                var depositTender = settings.Tenders.GetById(fdDeposit.TenderId);

                // Only cash deposits count toward CashDepositsAccepted. An unknown tender id is
                // skipped here, and the new tender row below gets no type and an empty name.
                if (depositTender != null && depositTender.Type == TenderType.Cash)
                {
                    data.CashDepositsAccepted += fdDeposit.Amount;
                }

                // Amounts are summed with their sign. The count goes up for zero or positive
                // amounts and down for negative ones. Example: a deposit of 50 and a reversal of
                // -50 net to amount 0 and count 0.
                data.DepositsTakenAmount += fdDeposit.Amount;
                if (fdDeposit.Amount >= 0.0m)
                {
                    data.DepositsTakenCount++;
                }
                else
                {
                    data.DepositsTakenCount--;
                }

                // Rows are only ever added when no row with the id exists, so at most one row
                // matches and gets this deposit's count, amount and tip.
                bool found = false;
                foreach (var tender in data.TenderDetails)
                {

                    if (tender.TenderId == fdDeposit.TenderId)
                    {
                        found = true;
                        tender.Count++;
                        tender.Amount += fdDeposit.Amount;
                        tender.TipAmount += fdDeposit.TipAmount;
                    }
                }

                if (!found) // New to list 
                {
                    
                    // Deposits carry no change, so a new row starts with Change at zero.
                    var dailyTenderDetail = new DailyTenderDetail
                    {
                        TenderId = fdDeposit.TenderId,
                        TenderType = depositTender?.Type ?? default(TenderType),
                        TenderName = depositTender?.Name ?? string.Empty,
                        Count = 1,
                        Amount = fdDeposit.Amount,
                        Change = 0.0m,
                        TipAmount = fdDeposit.TipAmount
                    };

                    data.TenderDetails.Add(dailyTenderDetail);
                }

                processedOrderDepositPaymentIds.Add(fdDeposit.OrderId, fdDeposit.PaymentId);

            }
            
            // Separate trackers for revenue centers and destinations. Each gates only the count
            // increment on an existing row, keyed by location, business date, split item id and
            // the center or destination id; the amount is added regardless.
            var revenueCenterIdSplitItemTracker = new ReportSplitItemTracker();
            var destinationIdSplitItemTracker = new ReportSplitItemTracker();

            

            // Order-level money totals are summed straight from each order, with no refund sign
            // handling; the order values are taken as stored.
            foreach (var party in parties)
            {
                foreach (var order in party.Orders.Cast<HistoricalOrder>())
                {
                    data.GuestCount += order.GuestCount;
                    data.TaxAmount += order.Tax;
                    data.GrossSales += order.GrossSales;
                    data.GrossSalesAdj += order.GrossSalesAdj;
                    data.NetSales += order.NetSales;
                    data.TotalSales += order.TotalSales;
                    data.Sales += order.Sales;
                    data.Rounding += order.Rounding; 

                    // Refunds accumulate the negation of CalculateRefund(false), and only for
                    // orders flagged as refunds.
                    if (order.IsRefund)
                    {
                        data.Refunds -= order.CalculateRefund(false);
                    }

                    // Adds the order's own OrderCount rather than a fixed 1.
                    data.OrderCount += order.OrderCount;

                    // Section rows are keyed by the order's section. Amount is the order's net
                    // sales, and count rises by one per order.
                    bool found = false;
                    foreach (var sectionDetail in data.SectionDetails)
                    {
                        if (sectionDetail.SectionId == order.SectionId)
                        {
                            found = true;
                            sectionDetail.Amount += order.NetSales;
                            sectionDetail.Count += 1; // Only add one to the count, no matter how many times the section comes up within an order
                        }
                    }
                    if (!found) // New to list 
                    {
                        var dailySectionDetail = new DailySectionDetail
                        {
                            SectionId = order.SectionId,
                            Name = settings.Sections.GetNameById(order.SectionId),
                            Count = 1, // Only 1, since it's a new section
                            Amount = order.NetSales
                        };
                        data.SectionDetails.Add(dailySectionDetail);
                    }

                    // Only HistoricalItem entries are walked here; gift card lines are handled in
                    // the next loop.
                    foreach (var item in order.Items.OfType<HistoricalItem>())
                    {
                        // Cleared and deleted items are skipped entirely: no void, sales, revenue
                        // center, destination or tax figures.
                        if (item.Cleared || item.Deleted)
                        {
                            continue;
                        }

                        // A voided item adds its price plus modifier value to VoidAmount, then
                        // still flows through the sales breakdowns below.
                        if (item.Voided)
                        {
                            data.VoidAmount += item.Price + item.GetValueOfModifiers();
                        }

                        // Non-revenue items feed only NonRevenueItemSales and are kept out of the
                        // revenue center, destination and tax breakdowns.
                        if (item.NonRevenueItem)
                        {
                            data.NonRevenueItemSales += item.NetSales;
                        }
                        else
                        {
                            found = false;
                            foreach (var revenueCenterDetail in data.RevenueCenterDetails)
                            {
                                if (revenueCenterDetail.RevenueCenterId == item.RevenueCenterId)
                                {
                                    found = true;
                                    revenueCenterDetail.Amount += item.NetSales;
                                    if (revenueCenterIdSplitItemTracker.CanAdd(order.LocationId, order.BusinessDate, item.SplitItemId, item.RevenueCenterId))
                                    {
                                        revenueCenterDetail.Count += (int)item.ItemCount;
                                    }
                                }
                            }
                            // A new revenue center row takes the item's count directly. Its name
                            // comes from the location settings.
                            if (!found)
                            {
                                var name = settings.RevenueCenters.GetNameById(item.RevenueCenterId);
                                var detail = new DailyRevenueCenterDetail
                                {
                                    RevenueCenterId = item.RevenueCenterId,
                                    Name = name,
                                    Count = (int) item.ItemCount,
                                    Amount = item.NetSales
                                };
                                data.RevenueCenterDetails.Add(detail);
                            }

                            found = false;
                            foreach (var destinationDetail in data.DestinationDetails)
                            {
                                if (destinationDetail.DestinationId == item.DestinationId)
                                {
                                    found = true;
                                    destinationDetail.Amount += item.NetSales;
                                    if (destinationIdSplitItemTracker.CanAdd(order.LocationId, order.BusinessDate, item.SplitItemId, item.DestinationId))
                                    {
                                        destinationDetail.Count += (int)item.ItemCount;
                                    }
                                }
                            }
                            if (!found)
                            {
                                // An unknown destination id gets a row named "Unknown" instead of
                                // failing on a null lookup.
                                var destination = settings.Destinations.GetById(item.DestinationId) ?? new Destination() { Name = "Unknown" };
                                var detail = new DailyDestinationDetail
                                {
                                    DestinationId = item.DestinationId,
                                    Name = destination.Name,
                                    Count = (int)item.ItemCount,
                                    Amount = item.NetSales
                                };
                                data.DestinationDetails.Add(detail);
                            }

                            // Tax totals come keyed by id. Each key adds its amount to the
                            // matching row and bumps the count by one per item, or creates a row
                            // from the total itself.
                            foreach (var tax in item.TaxTotalsByTypeAndDisplayName(settings.Taxes))
                            {
                                var taxId = tax.Key;
                                var taxTotal = tax.Value;

                                found = false;
                                foreach (var taxDetail in data.TaxDetails)
                                {

                                    if (taxDetail.Id == taxId)
                                    {
                                        found = true;
                                        taxDetail.Amount += taxTotal.Amount;
                                        taxDetail.Count += 1;
                                    }
                                }

                                if (!found)
                                {
                                    data.TaxDetails.Add(taxTotal.CreateDailyTaxDetail());
                                }
                            }
                        }
                    }

                    // The item is looked up in settings by ItemId. Lines whose item is missing, or
                    // whose gift card type is not cash-out, issue or reload, add nothing.
                    foreach (var orderGiftCard in order.Items.OfType<HistoricalOrderGiftCard>())
                    {
                        var item = settings.Items.GetById(orderGiftCard.ItemId);
                        if (item != null)
                        {

                            switch (item.GiftCardItemType)
                            {
                                case GiftCardItemType.CashOut:

                                    data.GiftCardCashOutCount += 1;
                                    data.GiftCardCashOutAmount += orderGiftCard.Price;
                                    break;

                                case GiftCardItemType.Issue:

                                    data.GiftCardIssueCount += 1;
                                    data.GiftCardIssueAmount += orderGiftCard.Price;
                                    break;

                                case GiftCardItemType.Reload:

                                    data.GiftCardReloadCount += 1;
                                    data.GiftCardReloadAmount += orderGiftCard.Price;
                                    break;
                            }
                        }
                    }

                    // Deposits redeemed on an order are booked to tender rows like payments, with
                    // an unknown tender giving a row with no type and an empty name.
                    foreach (var orderDeposit in order.Deposits)
                    {
                        var depositTender = settings.Tenders.GetById(orderDeposit.TenderId);

                        var tenderDetail = data.TenderDetails.FirstOrDefault(t => t.TenderId == orderDeposit.TenderId);
                        if (tenderDetail != null)
                        {
                            tenderDetail.Count += 1;
                            tenderDetail.Amount += orderDeposit.Amount;
                            tenderDetail.TipAmount += orderDeposit.TipAmount;
                        }
                        else
                        {
                            tenderDetail = new DailyTenderDetail
                            {
                                TenderId = orderDeposit.TenderId,
                                TenderType = depositTender?.Type ?? default(TenderType),
                                TenderName = depositTender?.Name ?? string.Empty,
                                Count = 1,
                                Amount = orderDeposit.Amount,
                                Change = 0.0m,
                                TipAmount = orderDeposit.TipAmount
                            };
                            data.TenderDetails.Add(tenderDetail);
                        }

                        // The redeemed count rises by one per deposit whatever its sign, unlike
                        // the taken count above.
                        data.DepositsRedeemedCount++;
                        data.DepositsRedeemedAmount += orderDeposit.Amount;
                    }

                    // Refunded orders subtract their discounts. Example: the same 5.00 discount on
                    // a sale and on a refund of that sale leaves the total at 0, and the detail
                    // row at count 0 and amount 0.
                    foreach (var discount in order.Discounts)
                    {
                        if (!order.IsRefund)
                        {
                            data.Discounts += discount.Amount;
                        }
                        else
                        {
                            data.Discounts -= discount.Amount;
                        }

                        found = false;
                        foreach (var discountDetail in data.DiscountDetails)
                        {
                            if (discountDetail.DiscountId == discount.DiscountId)
                            {
                                found = true;
                                if (!order.IsRefund)
                                {
                                    discountDetail.Count += 1;
                                    discountDetail.Amount += discount.Amount;
                                }
                                else
                                {
                                    discountDetail.Count -= 1;
                                    discountDetail.Amount -= discount.Amount;
                                }
                            }
                        }
                        // A discount first seen on a refund starts its row at count -1 and a
                        // negated amount, matching the subtraction on existing rows.
                        if (!found)
                        {
                            int count;
                            decimal amount;
                            if (!order.IsRefund)
                            {
                                count = 1;
                                amount = discount.Amount;
                            }
                            else
                            {
                                count = -1;
                                amount = -1.0m * discount.Amount;
                            }

                            var discountDetail = new DailyDiscountDetail
                            {
                                DiscountId = discount.DiscountId,
                                Name = discount.Name,
                                Count = count,
                                Amount = amount
                            };
                            data.DiscountDetails.Add(discountDetail);
                        }
                    }

                    // Donations follow the same sign rule as discounts, keyed by charity id.
                    foreach (var donation in order.Donations)
                    {
                        // The donation total and the per-charity detail below both flip the sign
                        // on refunds.
                        data.Donations += order.IsRefund ? -1.0m * donation.Amount : donation.Amount;
                        found = false;
                        foreach (var donationDetail in data.DonationDetails)
                        {
                            if (donationDetail.CharityId == donation.CharityId)
                            {
                                found = true;
                                if (!order.IsRefund)
                                {
                                    donationDetail.Count += 1;
                                    donationDetail.Amount += donation.Amount;
                                }
                                else
                                {
                                    donationDetail.Count -= 1;
                                    donationDetail.Amount -= donation.Amount;
                                }
                            }
                        }
                        if (!found)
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
                                amount = -1.0m * donation.Amount;
                            }
                            var donationDetail = new DailyDonationDetail
                            {
                                CharityId = donation.CharityId,
                                Name = donation.Name,
                                Count = count,
                                Amount = amount
                            };
                            data.DonationDetails.Add(donationDetail);
                        }
                    }

                    foreach (var promotion in order.Promotions)
                    {
                        var amount = order.IsRefund ? -1.0m * promotion.Amount : promotion.Amount;

                        // Gift-card promotions go to GiftCardPromotionAmount and other types go to
                        // Promotions, but both kinds appear in PromotionDetails.
                        if (settings.Promotions.GetTypeById(promotion.PromotionId) == PromotionType.GiftCard)
                        {
                            data.GiftCardPromotionAmount += amount;
                        }
                        else
                        {
                            data.Promotions += amount;
                        }

                        found = false;
                        foreach (var promotionDetail in data.PromotionDetails)
                        {
                            if (promotionDetail.PromotionId == promotion.PromotionId)
                            {
                                found = true;
                                if (!order.IsRefund)
                                {
                                    promotionDetail.Count += 1;
                                    promotionDetail.Amount += promotion.Amount;
                                }
                                else
                                {
                                    promotionDetail.Count -= 1;
                                    promotionDetail.Amount -= promotion.Amount;
                                }
                            }
                        }
                        if (!found)
                        {
                            int count;
                            decimal promotionAmount;
                            if (!order.IsRefund)
                            {
                                count = 1;
                                promotionAmount = promotion.Amount;
                            }
                            else
                            {
                                count = -1;
                                promotionAmount = -1.0m * promotion.Amount;
                            }
                            var promotionDetail = new DailyPromotionDetail
                            {
                                PromotionId = promotion.PromotionId,
                                Name = promotion.Name,
                                Count = count,
                                Amount = promotionAmount
                            };
                            data.PromotionDetails.Add(promotionDetail);
                        }
                    }

                    // The surcharge id must resolve in the location settings, since its Type and
                    // Name are read without a null check.
                    foreach (var orderSurcharge in order.Surcharges)
                    {
                        var surcharge = settings.Surcharges.GetById(orderSurcharge.SurchargeId);
                        var amount = order.IsRefund ? -1.0m * orderSurcharge.Amount : orderSurcharge.Amount;

                        // Every surcharge adds to Surcharges. Only gratuity and service-charge
                        // types also add to their own totals; any other type appears only in the
                        // overall total and the detail rows.
                        data.Surcharges += amount;
                        if (surcharge.Type == SurchargeType.Gratuity)
                        {
                            data.Gratuities += amount;
                        }
                        else if (surcharge.Type == SurchargeType.ServiceCharge)
                        {
                            data.ServiceCharges += amount;
                        }

                        found = false;
                        foreach (var surchargeDetail in data.SurchargeDetails)
                        {
                            if (surchargeDetail.SurchargeId == orderSurcharge.SurchargeId)
                            {
                                found = true;
                                if (!order.IsRefund)
                                {
                                    surchargeDetail.Count += 1;
                                    surchargeDetail.Amount += orderSurcharge.Amount;
                                }
                                else
                                {
                                    surchargeDetail.Count -= 1;
                                    surchargeDetail.Amount -= orderSurcharge.Amount;
                                }
                            }
                        }
                        if (!found)
                        {
                            int count;
                            decimal surchargeAmount;
                            if (!order.IsRefund)
                            {
                                count = 1;
                                surchargeAmount = orderSurcharge.Amount;
                            }
                            else
                            {
                                count = -1;
                                surchargeAmount = -1.0m * orderSurcharge.Amount;
                            }
                            var surchargeDetail = new DailySurchargeDetail
                            {
                                SurchargeId = orderSurcharge.SurchargeId,
                                Name = surcharge.Name,
                                Count = count,
                                Amount = surchargeAmount
                            };
                            data.SurchargeDetails.Add(surchargeDetail);
                        }
                    }

                    // Payments count only if taken on the report's business date, not deleted, and
                    // not already booked as a future-date deposit for this order.
                    var payments = order.Payments.Where(i => i.BusinessDate == businessDate && !i.Deleted && !processedOrderDepositPaymentIds.Contains(order.Id, i.PaymentId));
                    
                    foreach (var payment in payments)
                    {
                        // The tender must resolve in settings, since its Type is read without a
                        // null check.
                        var tender = settings.Tenders.GetById(payment.TenderId);
                        // Finds or creates the tender row, so the increments below always have a
                        // row to update.
                        var tenderDetail = GetTenderDetail(data, settings, payment.TenderId);
                        var paymentTotal = payment.GetTotals();
                        tenderDetail.Count += 1;
                        tenderDetail.Amount += paymentTotal.Amount;
                        tenderDetail.TipAmount += paymentTotal.TipAmount;
                        // The tender row keeps the gross amount, while the payment totals keep the
                        // net. Example: cash 20 for a 15 check with 5 change gives CashPayments
                        // +15, row Amount +20 and Change +5.
                        var paymentAmount = paymentTotal.Amount - paymentTotal.Change;
                        if (tender.Type == TenderType.Cash)
                        {
                            data.CashPayments += paymentAmount;
                            tenderDetail.Change += paymentTotal.Change;
                        }
                        else
                        {
                            // Change on a non-cash payment is cash back. Example: card 60 with
                            // change 20 gives NonCashPayments +40 and card row Amount +60, while
                            // the cash tender row's Change and CashBack each get +20.
                            data.NonCashPayments += paymentAmount;
                            if (paymentTotal.Change != 0.0m)
                            {
                                    tenderDetail = GetTenderDetail(data, settings, cashTenderId);
                                    tenderDetail.Change += paymentTotal.Change;
                                    data.CashBack += paymentTotal.Change;
                            }
                        }
                    }
                }
            }

            foreach (var shift in shifts)
            {
                // The shifts cover the whole week, so this filter keeps labor to the report's
                // business date.
                if (shift.BusinessDate == businessDate)
                {
                    var job = PosWindowsClient.ClientInterface.Settings.Jobs.GetById(shift.JobId);
                    // A shift whose job is not found still counts; only jobs flagged for exclusion
                    // are left out.
                    if (job == null || !job.ExcludeOnSalesAndLaborReports)
                    {
                        // Minutes are summed per pay factor, and wages for each factor are
                        // computed from the shift's pay rate and that factor's minutes.
                        foreach (var timecardMinutes in shift.MinutesWorked.MinutesByFactor)
                        {
                            data.LaborMinutes += timecardMinutes.Value;
                            data.LaborDollars += LaborCalculator.Default.CalculateGrossWages(timecardMinutes.Value, shift.PayRate, timecardMinutes.Key);
                        }
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Formats the summary for the current terminal's local printer. Returns null when the
        /// current terminal id finds no terminal. The data passed in must be a DailySalesData or
        /// the cast throws.
        /// </summary>
        public override PrintJob GeneratePrintJob(ReportData reportData)
        {
            var clientInterface = PosWindowsClient.ClientInterface;
            var terminal = (RegisterTerminal)clientInterface.Terminals.GetById(clientInterface.CurrentTerminalId);
            if (terminal != null)
            {
                return RegisterPrintHelper.CreateDailySalesReport(
                    terminal.Id,
                    terminal.LocalPrinterId,
                    (DailySalesData) reportData);
            }
            return null;
        }

        /// <summary>
        /// The criteria are not used; the report always covers the client's current business date.
        /// </summary>
        public override ReportData GenerateReport(ReportCriteriaBase reportCriteria)
        {
            return Generate();
        }

        /// <summary>
        /// Returns the tender row for the id, creating it on first use with only id, type and name
        /// set so callers can add count and amounts. Unlike the deposit paths, it reads the tender
        /// through the settings indexer without a null check.
        /// </summary>
        private DailyTenderDetail GetTenderDetail(DailySalesData data, ILocationSettings settings, int tenderId)
        {
            var detail = data.TenderDetails.FirstOrDefault(i => i.TenderId == tenderId);
            if (detail == null)
            {
                var tender = settings.Tenders[tenderId];
                detail = new DailyTenderDetail
                {
                    TenderId = tenderId,
                    TenderType = tender.Type,
                    TenderName = tender.Name
                };

                data.TenderDetails.Add(detail);
            }
            return detail;
        }
    }
}
