/*
 * Builds register sales report data by totalling tills, future-dated order deposits and historical
 * orders into summary, revenue center, discount, tender, tax and employee records, each split by
 * day part. A small abstract base supplies null defaults for report and print-job generation, and
 * the hourly generator forwards its work to RegisterHourlyReportGenerator. For
 * SalesReportGenerator, GenerateReport calls GenerateSales, which first calls InitializeData to
 * create every record with a zero slot per day part and then adds amounts into them. Both methods
 * share the instance fields _data and _dayPartIds, so record setup must happen before any totals
 * are added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pos.Reporting;
using Pos.Settings;
using Pos.Windows;
using Pos.Historical;
using Pos.Ordering;
using Pos.Reports;

namespace Pos.Register.Service
{
    /// <summary>
    /// Hourly sales report entry point; it keeps no state of its own and returns whatever a new
    /// RegisterHourlyReportGenerator produces for the same criteria.
    /// </summary>
    internal class RegisterHourlySalesReportGenerator : ReportGenerator
    {
        public override ReportData GenerateReport(ReportCriteriaBase reportCriteria)
        {
            return new RegisterHourlyReportGenerator().GenerateReport(reportCriteria);
        }
    }

    /// <summary>
    /// Base class for the generators here: both members return null unless a subclass overrides
    /// them, so SalesReportGenerator, which overrides only GenerateReport, yields a null print job.
    /// </summary>
    internal abstract class ReportGenerator : IReportGenerator
    {
        /// <summary>
        /// Generates a print job for this report
        /// </summary>
        public virtual PrintJob GeneratePrintJob(ReportData reportData)
        {
            return null;
        }

        /// <summary>
        /// Generates the report
        /// </summary>
        public virtual ReportData GenerateReport(ReportCriteriaBase reportCriteria)
        {
            return null;
        }
    }

    internal class SalesReportGenerator : ReportGenerator
    {
        /// <summary>
        /// Holds every record built by InitializeData and filled by GenerateSales; it is an
        /// instance field, so each GenerateReport call adds into the same object.
        /// </summary>
        private readonly RegisterSalesData _data = new RegisterSalesData();
        /// <summary>
        /// Ids of all non-deleted day parts plus 0, filled by InitializeData and reused by
        /// GenerateSales to seed employee records and to compute per-day-part averages.
        /// </summary>
        private List<int> _dayPartIds;

        /// <summary>
        /// Initializes the summary, department, tender, and discount records
        /// </summary>
        private int InitializeData()
        {
            var posWindowsClient = PosWindowsClient.ClientInterface;

            // Get day part lookup IDs
            _dayPartIds =
                posWindowsClient.DayParts.Values.Where(dp => !dp.IsDeleted)
                    .Select(dp => dp.Id)
                    .ToList();

            // Don't forget about the implicit "no daypart" daypart record
            _dayPartIds.Add(0);

            // Create summary data
            for (int i = 0; i < 29; i++)
            {
                var record = new SummaryRecord();

                record.SummaryType = (SummaryType)i;
                _dayPartIds.ForEach(d =>
                {
                    record.DayParts[d] = new RecordDayPart(d);
                });

                _data.Summaries.Add(record.SummaryType, record);
            }

            // Create the revenue center data
            foreach (var revenueCenter in posWindowsClient.RevenueCenters.Values)
            {
                // Only active, non-deleted revenue centers get a record; item sales for any other
                // revenue center are dropped later by the TryGetValue lookups.
                if (!revenueCenter.IsDeleted && revenueCenter.Active)
                {
                    var record = new SalesRecord(revenueCenter.Id);

                    _dayPartIds.ForEach(i =>
                    {
                        record.DayParts[i] = new RecordDayPart(i);
                    });

                    // The SalesRecord id is parsed back to int so the dictionary key matches the
                    // int RevenueCenterId used in later lookups.
                    _data.RevenueCenters.Add(int.Parse(record.Id), record);
                }
            }

            // Create the discount data
            foreach (var discount in posWindowsClient.Discounts.Values)
            {
                if (!discount.IsDeleted && discount.Active)
                {
                    var record = new SalesRecord(discount.Id);

                    _dayPartIds.ForEach(i =>
                    {
                        record.DayParts[i] = new RecordDayPart(i);
                    });

                    // Discounts are keyed the same way, matching the DiscountId lookups made while
                    // walking each order's discounts.
                    _data.Discounts.Add(int.Parse(record.Id), record);
                }
            }

            // Create the tender data
            var tenderIdForDeposits = posWindowsClient.Tenders.GetCashTenderId();
            // Tender records are keyed by tender id; GenerateSales credits payment and deposit
            // amounts to them, swapping customer-deposit tenders for the cash tender id first.
            foreach (var tender in posWindowsClient.Tenders.Values)
            {
                if (!tender.IsDeleted && tender.Active)
                {
                    //customer deposit tenders are only listed when they have no default amount
                    if ((tender.Type != TenderType.CustomerDeposit) || (tender.Type == TenderType.CustomerDeposit && tender.DefaultAmount == 0.0m))
                    {
                        var record = new SalesRecord(tender.Id);

                        _dayPartIds.ForEach(i =>
                        {
                            record.DayParts[i] = new RecordDayPart(i);
                        });

                        _data.Tenders.Add(int.Parse(record.Id), record);
                    }
                }
            }

            foreach (var tax in posWindowsClient.Taxes.Values)
            {
                if (!tax.IsDeleted)
                {
                    // Taxes are grouped by display name, falling back to Name when the display
                    // name is blank, and keyed in lower case so names differing only in letter
                    // case share one record; the first tax seen supplies the shown name.
                    var displayName = string.IsNullOrWhiteSpace(tax.DisplayName) ? tax.Name : tax.DisplayName;
                    var lowerName = displayName.ToLower();
                    if (!_data.Taxes.ContainsKey(lowerName))
                    {
                        var record = new SalesRecord(displayName);

                        _dayPartIds.ForEach(i =>
                        {
                            record.DayParts[i] = new RecordDayPart(i);
                        });

                        _data.Taxes.Add(lowerName, record);
                    }
                }
            }

            return tenderIdForDeposits;
        }

        /// <summary>
        /// Works through tills, then future-dated order deposits, then orders, and finally derives
        /// average check values; the deposit pass must run before the order pass because it records
        /// which payments were already counted.
        /// </summary>
        private RegisterSalesData GenerateSales()
        {
            var posWindowsClient = PosWindowsClient.ClientInterface;
            var locationSettings = PosWindowsClient.ClientInterface;
            // Must run first: every summary, tender, tax and day-part slot used below is created
            // here.
            var tenderIdForDeposits = InitializeData();

            foreach (var till in DataAccessHelper.GetTills())
            {
                foreach (var petty in till.PaidInOuts)
                {
                    // The transaction time is converted to the location's local time before the
                    // day-part lookup, so the bucket follows local clock time; summary day parts
                    // are indexed directly, so the returned id is expected to be among
                    // _dayPartIds.
                    var dayPartId = locationSettings.DayParts.GetDayPartForTime(locationSettings.Options.Location.GetLocalTime(petty.TransactionTime));

                    // Account types other than CashIn and CashOut are ignored.
                    switch (petty.AccountType)
                    {
                        case PettyAccountType.CashIn:
                            _data.Summaries[SummaryType.CashPayByPaidIns].Total += petty.Amount;
                            _data.Summaries[SummaryType.CashTotal].Total += petty.Amount;
                            _data.Summaries[SummaryType.CashPayByPaidIns].DayParts[dayPartId].Amount += petty.Amount;
                            _data.Summaries[SummaryType.CashTotal].DayParts[dayPartId].Amount += petty.Amount;
                            break;

                        // Paid-outs are stored as a positive amount in their own summary but
                        // reduce the cash total; for example a paid-out of 15 gives
                        // CashPayByPaidOuts +15 and CashTotal −15.
                        case PettyAccountType.CashOut:
                            _data.Summaries[SummaryType.CashPayByPaidOuts].Total += petty.Amount;
                            _data.Summaries[SummaryType.CashTotal].Total -= petty.Amount;
                            _data.Summaries[SummaryType.CashPayByPaidOuts].DayParts[dayPartId].Amount += petty.Amount;
                            _data.Summaries[SummaryType.CashTotal].DayParts[dayPartId].Amount -= petty.Amount;
                            break;
                    }
                }
            }

            // Show FODs associated with EODs
            FutureDateOrderDeposits futureDateOrderDeposits = DataAccessHelper.GetFutureDateOrderDeposits();
            // Collects the order and payment id of each deposit handled here so the same payments
            // are left out when the order's payments are totalled further down.
            var processedOrderDepositPaymentIds = new OrderComponentIdLookup();

            foreach (FutureDateOrderDeposit deposit in futureDateOrderDeposits)
            {
                int dayPartId =
                    locationSettings.DayParts.GetDayPartForTime(
                        locationSettings.Options.Location.GetLocalTime(deposit.CreatedTime));


                var tenderId = deposit.TenderId;
                var tender = locationSettings.Tenders.GetById(tenderId);
                // A deposit made on a customer-deposit tender counts toward DepositsByFODs and
                // CashTotal, and its tender amount is moved to the cash tender. For example, a
                // deposit of 20 gives DepositsByFODs +20, CashTotal +20 and cash tender record
                // +20. A tender id that isn't found keeps the deposit on its own tender id.
                if (tender != null && tender.Type == TenderType.CustomerDeposit)
                {
                    _data.Summaries[SummaryType.DepositsByFODs].Total += deposit.Amount;
                    _data.Summaries[SummaryType.DepositsByFODs].DayParts[dayPartId].Amount += deposit.Amount;

                    _data.Summaries[SummaryType.CashTotal].Total += deposit.Amount;
                    _data.Summaries[SummaryType.CashTotal].DayParts[dayPartId].Amount += deposit.Amount;
                    tenderId = tenderIdForDeposits;
                }

                // Tender records
                SalesRecord tenderRecord;
                // A tender with no record, such as an inactive one, gets nothing, but its payment
                // id is still marked as processed below.
                if (_data.Tenders.TryGetValue(tenderId, out tenderRecord))
                {
                    tenderRecord.Total += deposit.Amount;

                    RecordDayPart dayPartRecord = null;
                    if (tenderRecord.DayParts.TryGetValue(dayPartId, out dayPartRecord))
                    {
                        dayPartRecord.Amount += deposit.Amount;
                    }
                }

                processedOrderDepositPaymentIds.Add(deposit.OrderId, deposit.PaymentId);
            }

            var orders = DataAccessHelper.GetOrders();
            foreach (var order in orders)
            {
                var dayPartId = locationSettings.DayParts.GetDayPartForTime(locationSettings.Options.Location.GetLocalTime(order.ReportedTime));

                _data.Summaries[SummaryType.OrderCount].Total += order.OrderCount;
                _data.Summaries[SummaryType.Guests].Total += order.GuestCount;
                _data.Summaries[SummaryType.Tax].Total += order.Tax;
                _data.Summaries[SummaryType.TotalSales].Total += order.TotalSales;
                _data.Summaries[SummaryType.GiftCardSales].Total += order.GiftCardTotal;
                _data.Summaries[SummaryType.GiftCardPromotionSales].Total += order.GiftCardPromotions;
                _data.Summaries[SummaryType.GrossSales].Total += order.GrossSales;
                _data.Summaries[SummaryType.GrossSalesAdjustment].Total += order.GrossSalesAdj;
                _data.Summaries[SummaryType.NetSales].Total += order.NetSales;
                _data.Summaries[SummaryType.Rounding].Total += order.Rounding;

                _data.Summaries[SummaryType.OrderCount].DayParts[dayPartId].Amount += order.OrderCount;
                _data.Summaries[SummaryType.Guests].DayParts[dayPartId].Amount += order.GuestCount;
                _data.Summaries[SummaryType.Tax].DayParts[dayPartId].Amount += order.Tax;
                _data.Summaries[SummaryType.TotalSales].DayParts[dayPartId].Amount += order.TotalSales;
                _data.Summaries[SummaryType.GiftCardSales].DayParts[dayPartId].Amount += order.GiftCardTotal;
                _data.Summaries[SummaryType.GiftCardPromotionSales].DayParts[dayPartId].Amount += order.GiftCardPromotions;
                _data.Summaries[SummaryType.GrossSales].DayParts[dayPartId].Amount += order.GrossSales;
                _data.Summaries[SummaryType.GrossSalesAdjustment].DayParts[dayPartId].Amount += order.GrossSalesAdj;
                _data.Summaries[SummaryType.NetSales].DayParts[dayPartId].Amount += order.NetSales;
                _data.Summaries[SummaryType.Rounding].DayParts[dayPartId].Amount += order.Rounding;

                var totalSurchargeAmount = order.Surcharges.Sum(s => s.Amount);

                // Surcharges count positive on sales and negative on refunds, so a refund cancels
                // out the surcharge of its original sale in the totals.
                if (!order.IsRefund)
                {
                    _data.Summaries[SummaryType.SurchargeAmount].DayParts[dayPartId].Amount += totalSurchargeAmount;
                    _data.Summaries[SummaryType.SurchargeAmount].Total += totalSurchargeAmount;
                }
                else
                {
                    // CalculateRefund is evaluated separately for the total and for the day-part
                    // amount, and each result is subtracted.
                    _data.Summaries[SummaryType.RefundAmount].Total -= order.CalculateRefund();
                    _data.Summaries[SummaryType.RefundAmount].DayParts[dayPartId].Amount -= order.CalculateRefund();

                    // Item is a refund so partial or whole refund amounts are always negative
                    _data.Summaries[SummaryType.SurchargeAmount].DayParts[dayPartId].Amount -= totalSurchargeAmount;
                    _data.Summaries[SummaryType.SurchargeAmount].Total -= totalSurchargeAmount;
                }

                // Orderentry records
                var historicalItemsList = order.Items.OfType<HistoricalItem>().ToList();

                foreach (var item in historicalItemsList)
                {
                    // Non-revenue items add their NetSales to NonRevCount and skip the voided,
                    // revenue center and tax handling below.
                    if (item.NonRevenueItem)
                    {
                        _data.Summaries[SummaryType.NonRevCount].Total += item.NetSales;
                        _data.Summaries[SummaryType.NonRevCount].DayParts[dayPartId].Amount += item.NetSales;
                    }
                    else
                    {
                        if (item.Voided)
                        {
                            // Voided value is the item price plus the value of its modifiers;
                            // voided items still add their GrossSales to the revenue center record
                            // below.
                            _data.Summaries[SummaryType.VoidSales].Total += item.Price + item.GetValueOfModifiers();
                            _data.Summaries[SummaryType.VoidSales].DayParts[dayPartId].Amount += item.Price + item.GetValueOfModifiers();
                        }

                        SalesRecord revenueCenterRecord;
                        if (_data.RevenueCenters.TryGetValue(item.RevenueCenterId, out revenueCenterRecord))
                        {
                            revenueCenterRecord.Total += item.GrossSales;

                            RecordDayPart dayPartRecord;
                            if (revenueCenterRecord.DayParts.TryGetValue(dayPartId, out dayPartRecord))
                            {
                                dayPartRecord.Amount += item.GrossSales;
                            }
                        }

                        // Tax is taken only from items that are still live (not cleared, deleted
                        // or voided); keys returned by TaxTotalsByTypeAndDisplayName are matched
                        // against the lower-case keys from InitializeData, and a key that doesn't
                        // match adds nothing.
                        if (!item.Cleared && !item.Deleted && !item.Voided)
                        {
                            foreach (var tax in item.TaxTotalsByTypeAndDisplayName(locationSettings.Taxes))
                            {
                                SalesRecord taxRecord;
                                if (_data.Taxes.TryGetValue(tax.Key, out taxRecord))
                                {
                                    taxRecord.Total += tax.Value.Amount;

                                    RecordDayPart dayPartRecord;
                                    if (taxRecord.DayParts.TryGetValue(dayPartId, out dayPartRecord))
                                    {
                                        dayPartRecord.Amount += tax.Value.Amount;
                                    }
                                }
                            }
                        }
                    }
                }

                // Gift Card Records
                var historicalOrderGiftCartItems = order.Items.OfType<HistoricalOrderGiftCard>().ToList();
                // Gift card items add only to their revenue center; the gift card totals come from
                // the order-level GiftCardTotal above.
                foreach (var item in historicalOrderGiftCartItems)
                {
                    SalesRecord revenueCenterRecord;
                    if (_data.RevenueCenters.TryGetValue(item.RevenueCenterId, out revenueCenterRecord))
                    {
                        revenueCenterRecord.Total += item.GrossSales;

                        RecordDayPart dayPartRecord;
                        if (revenueCenterRecord.DayParts.TryGetValue(dayPartId, out dayPartRecord))
                        {
                            dayPartRecord.Amount += item.GrossSales;
                        }
                    }
                }

                // Deposit records
                foreach (var historicalDeposit in order.Deposits)
                {
                    _data.Summaries[SummaryType.Deposits].Total += historicalDeposit.Amount;
                    _data.Summaries[SummaryType.Deposits].DayParts[dayPartId].Amount += historicalDeposit.Amount;
                }

                // Discount records
                foreach (var discount in order.Discounts)
                {
                    // The summary sign flips for refunds, while the per-discount record below adds
                    // discount.Amount the same way for both sales and refunds.
                    if (!order.IsRefund)
                    {
                        _data.Summaries[SummaryType.DiscountAmount].Total += discount.Amount;
                        _data.Summaries[SummaryType.DiscountAmount].DayParts[dayPartId].Amount += discount.Amount;
                    }
                    else
                    {
                        _data.Summaries[SummaryType.DiscountAmount].Total -= discount.Amount;
                        _data.Summaries[SummaryType.DiscountAmount].DayParts[dayPartId].Amount -= discount.Amount;
                    }

                    SalesRecord discountRecord;
                    if (_data.Discounts.TryGetValue(discount.DiscountId, out discountRecord))
                    {
                        discountRecord.Total += discount.Amount;

                        RecordDayPart dayPartRecord = null;
                        if (discountRecord.DayParts.TryGetValue(dayPartId, out dayPartRecord))
                        {
                            dayPartRecord.Amount += discount.Amount;
                        }
                    }
                }

                //Donation Records
                foreach (var donation in order.Donations)
                {
                    _data.Summaries[SummaryType.Donations].Total += donation.Amount;
                    _data.Summaries[SummaryType.Donations].DayParts[dayPartId].Amount += donation.Amount;
                }

                // Promotion records
                foreach (var promotion in order.Promotions)
                {
                    // Gift Card Promotions are tallied from the order totals above.
                    if (locationSettings.Promotions.GetTypeById(promotion.PromotionId) != PromotionType.GiftCard)
                    {
                        if (!order.IsRefund)
                        {
                            _data.Summaries[SummaryType.PromotionPaidOut].Total += promotion.Amount;
                            _data.Summaries[SummaryType.PromotionPaidOut].DayParts[dayPartId].Amount += promotion.Amount;
                        }
                        else
                        {
                            _data.Summaries[SummaryType.PromotionPaidOut].Total -= promotion.Amount;
                            _data.Summaries[SummaryType.PromotionPaidOut].DayParts[dayPartId].Amount -= promotion.Amount;
                        }
                    }
                }

                //get all payments that are not already included with FODs 
                var historicalPaymentList = order.Payments.Where(i => i.BusinessDate == posWindowsClient.BusinessDate
                                                                   && i.Deleted == false
                                                                   && processedOrderDepositPaymentIds.Contains(order.Id, i.PaymentId) == false).ToList();

                // Surcharge records
                foreach (var surcharge in order.Surcharges)
                {
                    // A surcharge id that isn't found adds nothing to SurchargePaid or
                    // GratuityPaid, but its taxes are still added below.
                    Surcharge sc = locationSettings.Surcharges.GetById(surcharge.SurchargeId);
                    if (sc != null)
                    {
                        // Manual surcharges count as SurchargePaid; every other surcharge type is
                        // counted as GratuityPaid.
                        if (sc.Type == SurchargeType.Manual)
                        {
                            //Surcharge paid - Surcharge within hr sales
                            _data.Summaries[SummaryType.SurchargePaid].DayParts[dayPartId].Amount += surcharge.Amount;
                            _data.Summaries[SummaryType.SurchargePaid].Total += surcharge.Amount;
                        }
                        else
                        {
                            //Surcharge Gratuity- Gratuity portion of surcharge within hr sales
                            _data.Summaries[SummaryType.GratuityPaid].DayParts[dayPartId].Amount += surcharge.Amount;
                            _data.Summaries[SummaryType.GratuityPaid].Total += surcharge.Amount;
                        }
                    }


                    foreach (var taxVal in surcharge.TaxTotalsByTypeAndDisplayName(locationSettings.Taxes))
                    {
                        SalesRecord taxRecord;
                        if (_data.Taxes.TryGetValue(taxVal.Key, out taxRecord))
                        {
                            taxRecord.Total += taxVal.Value.Amount;
                            RecordDayPart dayPartRecord;
                            if (taxRecord.DayParts.TryGetValue(dayPartId, out dayPartRecord))
                            {
                                dayPartRecord.Amount += taxVal.Value.Amount;
                            }
                        }

                    }
                }

                //Tender and Tips records
                if (historicalOrderGiftCartItems.Count() > 0 || historicalItemsList.Where(i => i.Voided == false && i.Cleared == false && i.Deleted==false).Count()>0)
                {
                    foreach (var paymentItem in historicalPaymentList)
                    {
                        var tender = locationSettings.Tenders.GetById(paymentItem.TenderId);
                        var amountToUnitTotal = paymentItem.GetTotals();

                        // The amount kept is the tendered amount minus change; for example, 50
                        // tendered with 7 change gives 43.
                        var totalUsed = amountToUnitTotal.Amount - amountToUnitTotal.Change;

                        if (tender != null)
                        {
                            // Tips from any known tender go to both Tips and CashTotal; payments
                            // whose tender id isn't found add nothing in this block.
                            var tipVal = amountToUnitTotal.TipAmount;

                            _data.Summaries[SummaryType.CashTotal].Total += tipVal;
                            _data.Summaries[SummaryType.Tips].Total += tipVal;

                            _data.Summaries[SummaryType.CashTotal].DayParts[dayPartId].Amount += tipVal;
                            _data.Summaries[SummaryType.Tips].DayParts[dayPartId].Amount += tipVal;

                            switch (tender.Type)
                            {
                                // Customer-deposit payments add their whole used amount to
                                // CashTotal and also record their tips under DepositTips, without
                                // touching Payments or ChangeGiven.
                                case TenderType.CustomerDeposit:
                                    _data.Summaries[SummaryType.CashTotal].Total += totalUsed;
                                    _data.Summaries[SummaryType.CashTotal].DayParts[dayPartId].Amount += totalUsed;

                                    _data.Summaries[SummaryType.DepositTips].Total += tipVal;
                                    _data.Summaries[SummaryType.DepositTips].DayParts[dayPartId].Amount += tipVal;
                                    break;

                                default:
                                    // For other tenders, change given reduces CashTotal and the
                                    // net amount counts as Payments; with 50 tendered and 7 change
                                    // this gives ChangeGiven +7, CashTotal −7 and Payments +43.
                                    _data.Summaries[SummaryType.ChangeGiven].Total += amountToUnitTotal.Change;
                                    _data.Summaries[SummaryType.CashTotal].Total -= amountToUnitTotal.Change;
                                    _data.Summaries[SummaryType.Payments].Total += totalUsed;

                                    _data.Summaries[SummaryType.ChangeGiven].DayParts[dayPartId].Amount += amountToUnitTotal.Change;
                                    _data.Summaries[SummaryType.CashTotal].DayParts[dayPartId].Amount -= amountToUnitTotal.Change;
                                    _data.Summaries[SummaryType.Payments].DayParts[dayPartId].Amount += totalUsed;
                                    break;
                            }
                        }
                    }
                }

                // Every qualifying payment adds its net amount to a tender record, whether or not
                // the order passed the item check above.
                foreach (var paymentItem in historicalPaymentList)
                {
                    var paymentTotal = paymentItem.GetTotals();
                    var totalUsed = paymentTotal.Amount - paymentTotal.Change;

                    var tenderId = paymentItem.TenderId;
                    var tender = locationSettings.Tenders.GetById(paymentItem.TenderId);

                    // Deposit tenders have no record of their own when they carry a default
                    // amount, so their amounts go to the cash tender record, matching the handling
                    // of future-dated deposits.
                    if (tender != null && tender.Type == TenderType.CustomerDeposit)
                    {
                        //mapped tender id for the deposit tender
                        tenderId = tenderIdForDeposits;
                    }

                    // Tender records
                    SalesRecord tenderRecord;
                    if (_data.Tenders.TryGetValue(tenderId, out tenderRecord))
                    {
                        tenderRecord.Total += totalUsed;

                        RecordDayPart dayPartRecord = null;
                        if (tenderRecord.DayParts.TryGetValue(dayPartId, out dayPartRecord))
                        {
                            dayPartRecord.Amount += totalUsed;
                        }
                    }
                }

                //Employee
                if (order.OwnerEmployeeId != 0)
                {
                    SalesRecord employeeRecord;
                    if (!_data.Employees.TryGetValue(order.OwnerEmployeeId, out employeeRecord))
                    {
                        employeeRecord = new SalesRecord(order.OwnerEmployeeId);

                        _dayPartIds.ForEach(i =>
                        {
                            employeeRecord.DayParts[i] = new RecordDayPart(i);
                        });

                        _data.Employees.Add(order.OwnerEmployeeId, employeeRecord);
                    }

                    // Employee totals use the order's gross sales, and the day-part slot always
                    // exists because the record was seeded from _dayPartIds.
                    employeeRecord.Total += order.GrossSales;
                    employeeRecord.DayParts[dayPartId].Amount += order.GrossSales;
                }
            }

            // The check on order count prevents division by zero; for example, net sales of 300
            // over 12 orders gives an average check of 25.
            if (_data.Summaries[SummaryType.OrderCount].Total > 0)
            {
                _data.Summaries[SummaryType.AvgCheck].Total = _data.Summaries[SummaryType.NetSales].Total /
                    _data.Summaries[SummaryType.OrderCount].Total;
            }

            // daypart logic
            foreach (var dayPartId in _dayPartIds)
            {
                // The same average is worked out for each day part on its own, and a day part with
                // no orders keeps its initial value.
                if (_data.Summaries[SummaryType.OrderCount].DayParts[dayPartId].Amount > 0)
                {
                    _data.Summaries[SummaryType.AvgCheck].DayParts[dayPartId].Amount = _data.Summaries[SummaryType.NetSales].DayParts[dayPartId].Amount /
                        _data.Summaries[SummaryType.OrderCount].DayParts[dayPartId].Amount;
                }
            }

            return _data;
        }

        /// <summary>
        /// Returns the RegisterSalesData built by GenerateSales; the criteria argument is not read.
        /// </summary>
        public override ReportData GenerateReport(ReportCriteriaBase reportCriteria)
        {
            return GenerateSales();
        }
    }
}
