/*
 * Builds an hourly sales and labor report without a section breakdown and prints it on the current
 * terminal's local printer. Orders from DataAccessHelper.GetOrders are summed into details keyed
 * by the local hour of their reported time. Shifts from the accounting week around the business
 * date are then narrowed to the business date, and their worked minutes and wages are added under
 * the same hour keys. RegisterHourlySalesPerLaborHourReportGenerator calls this GenerateReport to
 * build its own data.
 */
using Pos.Windows;
using Pos.Reports;
using Pos.State;
using Pos.Historical;
using Pos.State.Labor;
using Pos.Register.Interfaces.LaborService;
using Syrator.Services;
using Syrator.Foundation;
using Pos.Clients;
using Pos.Register.Printing;
using Pos.Labor;
using Syrator;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
namespace Pos.Register.Service;

internal class RegisterHourlyLaborReportGenerator : ReportGenerator
{
    public override PrintJob GeneratePrintJob(ReportData reportData)
    {
        var ci = PosWindowsClient.ClientInterface;
        var t = (RegisterTerminal)ci.Terminals.GetById(ci.CurrentTerminalId);
        // Null is returned when the current terminal cannot be found.
        if (t != null) return RegisterPrintHelper.CreateHourlySalesAndLabor(t.Id, t.LocalPrinterId, (HourlySalesAndLaborData)reportData);
        return null; 
    }

    public override ReportData GenerateReport(ReportCriteriaBase reportCriteria)
    {
        var ci = PosWindowsClient.ClientInterface;
        // ci and cis refer to the same client interface, read twice.
        var cis = PosWindowsClient.ClientInterface;

        var orders = DataAccessHelper.GetOrders();
        var result = new HourlySalesAndLaborData();

        foreach (HistoricalOrder order in orders)
        {
            int hour = cis.Settings.Options.Location.GetLocalTime(order.ReportedTime).Hour;
            HourlySalesAndLaborDetail detail = null;
            // Hour entries are created on first use. TryAdd runs only after TryGetValue has
            // failed, so each hour is added once.
            if (!result.Details.TryGetValue(hour, out detail))
            {
                detail = new HourlySalesAndLaborDetail
                {
                    Hour = hour
                };
                result.Details.TryAdd(hour, detail);
            }

            detail.OrderCount += order.OrderCount;
            detail.People += order.GuestCount;
            detail.GrossSales += order.GrossSales;
            detail.NetSales += order.NetSales;
            detail.Taxes += order.Tax;
        }

        // The week range only bounds the shift query; shifts are filtered to the business date
        // below.
        var startOfWeek = DateTimeHelper.GetWeekStartDate(ci.BusinessDate, cis.Settings.Options.Accounting.FirstDayOfWeek);
        var endOfWeek = DateTimeHelper.GetWeekEndDate(ci.BusinessDate, cis.Settings.Options.Accounting.FirstDayOfWeek);
        var dates = new DateRange(startOfWeek, endOfWeek);

        var shiftService = Syrator.Services.ServiceProvider.Instance.GetService<IShiftService>();
        var employIds = (List<int>)shiftService.GetEmployeesWithShifts(dates);
        foreach (var id in employIds)
        {
            var allShifts = (Shifts)shiftService.GetShiftsForEmployee(id, dates);

            foreach (var shift in allShifts.Values)
            {
                if (shift.BusinessDate != ci.BusinessDate) continue;

                var job = PosWindowsClient.ClientInterface.Settings.Jobs.GetById(shift.JobId);
                // Unlike the section report, a shift whose job id resolves to no job is still
                // counted. Only known jobs flagged ExcludeOnSalesAndLaborReports are skipped.
                if (job != null && job.ExcludeOnSalesAndLaborReports) continue;

                // An hour with labor but no orders gets a new entry with zero sales.
                foreach (KeyValuePair<int, MinutesWorked> minutes in shift.MinutesWorkedByHour)
                {
                    HourlySalesAndLaborDetail detail = null;
                    if (!result.Details.TryGetValue(minutes.Key, out detail))
                    {
                        detail = new HourlySalesAndLaborDetail
                        {
                            Hour = minutes.Key
                        };
                        result.Details.TryAdd(minutes.Key, detail);
                    }

                    // Minutes are summed per pay factor, and each factor's wages are computed at
                    // the shift's pay rate. The hour's LaborDollars is the sum across factors and
                    // shifts.
                    foreach (var key in minutes.Value.MinutesByFactor)
                    {
                        detail.LaborMinutes += key.Value;

                        detail.LaborDollars += LaborCalculator.Default.CalculateGrossWages(key.Value, shift.PayRate, key.Key);
                    }
                }
            }
        }
        return result;
    }
}
