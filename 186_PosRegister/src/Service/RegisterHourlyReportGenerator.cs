/*
 * Builds the register's hourly sales report from parties and their orders, and prints it on the
 * current terminal's printer. Each party goes into a summary record keyed by the local hour of the
 * party's reported time. Each order's revenue center net sales go into a sales record keyed by the
 * order's own reported hour, so one order can land in different hours in the two groupings.
 * Destinations are counted per summary hour. Labor from shifts returned for the business date is
 * then added to the summary records under the hour keys of the worked minutes.
 */
using Pos.Windows;
using Pos.Historical;
using System.Linq;
using Pos.Reports;
using System.Collections.Generic;
using Pos.Clients;
using Pos.Register.Printing;
using Pos.Labor;
using Pos.State.Labor;
using Pos.Register.Interfaces.LaborService;
using Syrator.Services;
using Syrator.Foundation;
using Pos.State;
using Pos.Settings;
using Pos.Core;
namespace Pos.Register.Service;

internal class RegisterHourlyReportGenerator : ReportGenerator
{
    public override PrintJob GeneratePrintJob(ReportData reportData)
    {
        var ci = PosWindowsClient.ClientInterface;
        var t = (RegisterTerminal)ci.Terminals.GetById(ci.CurrentTerminalId);
        // Null is returned when no terminal matches the current terminal id.
        if (t != null) return RegisterPrintHelper.CreateHourly(t.Id, t.LocalPrinterId, (RegisterHourlySalesData)reportData);
        return null;
    }

    public override ReportData GenerateReport(ReportCriteriaBase reportCriteria)
    {
        var ci = PosWindowsClient.ClientInterface;
        var cis = PosWindowsClient.ClientInterface;
        var parties = DataAccessHelper.GetParties();
        var result = new RegisterHourlySalesData();

        foreach (HistoricalParty party in parties)
        {
            int hour = cis.Settings.Options.Location.GetLocalTime(party.ReportedTime).Hour;
            EntireDayDetailRecord record = null;
            // Summary records are created per hour on first use and are shared by every party, and
            // by the labor added later, in that hour.
            if (!result.Summary.Hours.TryGetValue(hour, out record))
            {
                record = new EntireDayDetailRecord
                {
                    Hour = hour
                };
                result.Summary.Hours.Add(hour, record);
            }
            foreach (HistoricalOrder order in party.Orders)
            {
                // Guests, orders, sales and voids are summed for every order, refunds included.
                record.Guests += order.GuestCount;
                record.Orders += order.OrderCount;
                record.GrossSales += order.GrossSales;
                record.NetSales += order.NetSales;
                // For refund orders, discounts, promotions and surcharges are subtracted. A refund
                // with 2.00 of discounts cancels a sale with 2.00 of discounts in the same hour.
                if (!order.IsRefund)
                {
                    record.Discounts += order.GetValueOfDiscounts();
                    record.Promotions += order.GetValueOfPromotions();
                    record.Surcharges += order.Surcharges.Sum(i => i.Amount);
                }
                else
                {
                    record.Discounts -= order.GetValueOfDiscounts();
                    record.Promotions -= order.GetValueOfPromotions();
                    record.Surcharges -= order.Surcharges.Sum(i => i.Amount);
                }
                record.Voids += order.VoidTotal;
                // The sales record uses the order's reported time, not the party's. An order
                // reported after the hour has turned can land in a later sales hour than its
                // party's summary record.
                int salesHour = cis.Settings.Options.Location.GetLocalTime(order.ReportedTime).Hour;
                EntireDaySalesRecord hourSales = null;
                if (!result.Sales.Hours.TryGetValue(salesHour, out hourSales))
                {
                    hourSales = new EntireDaySalesRecord
                    {
                        Hour = salesHour
                    };
                    result.Sales.Hours.Add(salesHour, hourSales);
                }


                // Destination entries are created per summary hour; an id that resolves to no
                // destination gets an empty name.
                if(!record.Destinations.ContainsKey(order.DestinationId))
                {
                    var destination = cis.Destinations.GetById(order.DestinationId);
                    var en = new DayPartCountAmount
                    {
                        Name = destination?.Name ?? string.Empty
                    };
                    record.Destinations.Add(order.DestinationId, en);
                   
                }

                // Each order adds one to its destination's count and its net sales to the
                // destination amount.
                DayPartCountAmount value = record.Destinations[order.DestinationId];
                int count = value.Count;
                value.Count = count + 1;
                record.Destinations[order.DestinationId].Amount += order.NetSales;

                // Items marked NonRevenueItem are left out of revenue center sales, and revenue
                // center totals use item net sales rather than order net sales.
                var items = order.Items.OfType<HistoricalItem>().Where(i => !i.NonRevenueItem);
                foreach (HistoricalItem item in items)
                {
                    int revenueCenterId = item.RevenueCenterId;

                    EntireDaySalesRecordRevenueCenter revenueCenterRecord = null;
                    if (!hourSales.RevenueCenters.TryGetValue(revenueCenterId, out revenueCenterRecord))
                    {
                        revenueCenterRecord = new EntireDaySalesRecordRevenueCenter
                        {
                            NetSales = 0.0M,
                            RevenueCenterId = revenueCenterId
                        };
                        hourSales.RevenueCenters.Add(revenueCenterId, revenueCenterRecord);
                    }
                    revenueCenterRecord.NetSales += item.NetSales;
                }
            }
        }

        // The shift range starts and ends on the business date, so the date loop below runs
        // exactly once.
        var startOfDay = ci.BusinessDate;
        var endOfDay = ci.BusinessDate;
        var dates = new DateRange(startOfDay, endOfDay);

        var shiftService = Syrator.Services.ServiceProvider.Instance.GetService<IShiftService>();
        var employIds = (List<int>)shiftService.GetEmployeesWithShifts(dates);

        foreach (var id in employIds)
        {
            var date = dates.Start;
            var allShifts = (Shifts)shiftService.GetShiftsForEmployee(id, dates);
            
            for (; date <= dates.End; date = date.AddDays(1))
            {
                // Shifts are not filtered by business date here. Every shift returned for the
                // one-day range is counted unless its job is known and excluded from these reports.
                foreach (Shift shift in allShifts.Values)
                {
                    var job = PosWindowsClient.ClientInterface.Settings.Jobs.GetById(shift.JobId);

                    if (job != null && job.ExcludeOnSalesAndLaborReports) continue;

                    // Labor goes into the same summary records as the party sales, creating
                    // records for hours that have labor but no parties.
                    foreach (KeyValuePair<int, MinutesWorked> kvp in shift.MinutesWorkedByHour)
                    {
                        EntireDayDetailRecord entireDayDetailRecord = null;
                        if (!result.Summary.Hours.TryGetValue(kvp.Key, out entireDayDetailRecord))
                        {
                            entireDayDetailRecord = new EntireDayDetailRecord()
                            {
                                Hour = kvp.Key
                            };
                            result.Summary.Hours.Add(kvp.Key, entireDayDetailRecord);
                        }

                        // Each pay factor's minutes add to LaborMinutes and are priced separately
                        // at the shift's pay rate.
                        foreach (var key in kvp.Value.MinutesByFactor)
                        {
                            entireDayDetailRecord.LaborMinutes += key.Value;

                            entireDayDetailRecord.LaborDollars += LaborCalculator.Default.CalculateGrossWages(key.Value, shift.PayRate, key.Key);
                        }

                    }
                }
            }
        }
        return result;
    }
}
