/*
 * Builds a report that groups sales and labor by section and then by local hour, and prints it on
 * the current terminal's local printer. GenerateReport first walks the orders from
 * DataAccessHelper.GetOrders. Each order goes into a section detail keyed by its SectionId and an
 * hour detail keyed by the local hour of its reported time. It then reads shifts for the
 * accounting week around the business date, keeps those on the business date, and adds each hour's
 * worked minutes and wages to the section of the shift's job. Both passes share lazily created
 * section and hour entries, so one section's sales and labor for an hour land in one detail.
 */
using Pos.Windows;
using Pos.Reports;
using Pos.State;
using Pos.Historical;
using Pos.State.Labor;
using Pos.Register.Interfaces.LaborService;
using Syrator;
using Syrator.Services;
using Syrator.Foundation;
using Pos.Clients;
using Pos.Register.Printing;
using Pos.Labor;
using System.Collections.Generic;
namespace Pos.Register.Service;

internal class HourlySalesAndLaborBySectionReportGenerator : ReportGenerator
{
    /// <summary>
    /// Returns null when the current terminal id resolves to no terminal. The cast expects
    /// reportData to be the HourlySalesAndLaborBySectionData that GenerateReport builds.
    /// </summary>
    public override PrintJob GeneratePrintJob(ReportData reportData)
    {
        var ci = PosWindowsClient.ClientInterface;
        var t = (RegisterTerminal)ci.Terminals.GetById(ci.CurrentTerminalId);
        if (t != null) return RegisterPrintHelper.CreateSectionSalesAndLabor(t.Id, t.LocalPrinterId, (HourlySalesAndLaborBySectionData)reportData);
        return null;
    }

    public override ReportData GenerateReport(ReportCriteriaBase reportCriteria)
    {
        var result = new HourlySalesAndLaborBySectionData();

        var ci = PosWindowsClient.ClientInterface;

        // The shift query spans the accounting week that contains the business date, starting on
        // the configured first day of week. Shifts outside the business date are dropped later in
        // the loop.
        var startOfWeek = DateTimeHelper.GetWeekStartDate(ci.BusinessDate, ci.Settings.Options.Accounting.FirstDayOfWeek);
        var endOfWeek = DateTimeHelper.GetWeekEndDate(ci.BusinessDate, ci.Settings.Options.Accounting.FirstDayOfWeek);
        var dates = new DateRange(startOfWeek, endOfWeek);

        var shifts = DataAccessHelper.GetOrders();

        foreach (HistoricalOrder order in shifts)
        {
            // Orders are grouped by the local-time hour (0 to 23) of their reported time, so an
            // order reported at 14:45 local falls into hour 14.
            int hour = ci.Settings.Options.Location.GetLocalTime(order.ReportedTime).Hour;

            HourlySalesAndLaborSectionDetail hourlyEmployeeSalesDetail = null;
            // Section and hour entries are created on first use, and a later order for the same
            // section and hour adds to the same detail.
            if (!result.Sections.TryGetValue(order.SectionId, out hourlyEmployeeSalesDetail))
            {
                hourlyEmployeeSalesDetail = new HourlySalesAndLaborSectionDetail
                {
                    SectionId = order.SectionId
                };
                result.Sections.Add(order.SectionId, hourlyEmployeeSalesDetail);
            }

            HourlySalesAndLaborDetail detail = null;
            if (!hourlyEmployeeSalesDetail.Details.TryGetValue(hour, out detail))
            {
                detail = new HourlySalesAndLaborDetail
                {
                    Hour = hour
                };
                hourlyEmployeeSalesDetail.Details.Add(hour, detail);
            }

            // Counts and amounts are summed, never replaced, so each detail holds the totals of
            // every order in its section and hour.
            detail.OrderCount += order.OrderCount;
            detail.People += order.GuestCount;
            detail.GrossSales += order.GrossSales;
            detail.NetSales += order.NetSales;
            detail.Taxes += order.Tax;
        }

        var shiftService = Syrator.Services.ServiceProvider.Instance.GetService<IShiftService>();
        // The cast to List<int> requires the service to return that concrete type; any other type
        // throws InvalidCastException.
        var employIds = (List<int>)shiftService.GetEmployeesWithShifts(dates);
        foreach (var id in employIds)
        {
            var allShifts = (Shifts)shiftService.GetShiftsForEmployee(id, dates);
            
            foreach (var shift in allShifts.Values)
            { 
                // The week-wide shift query is narrowed here to shifts whose business date equals
                // the current one.
                if (shift.BusinessDate != ci.BusinessDate) continue;

                var job = PosWindowsClient.ClientInterface.Settings.Jobs.GetById(shift.JobId);
                // Shifts whose job id resolves to no job are skipped.
                if (job == null || job.ExcludeOnSalesAndLaborReports) continue;

                // Labor is filed under the job's SectionId and under the hour keys of
                // MinutesWorkedByHour. This can create entries that hold labor but no sales.
                foreach (KeyValuePair<int, MinutesWorked> kvp in shift.MinutesWorkedByHour)
                {

                    HourlySalesAndLaborSectionDetail hourlyEmployeeSalesDetail = null;
                    if (!result.Sections.TryGetValue(job.SectionId, out hourlyEmployeeSalesDetail))
                    {
                        hourlyEmployeeSalesDetail = new HourlySalesAndLaborSectionDetail
                        {
                            SectionId = job.SectionId
                        };
                        result.Sections.Add(job.SectionId, hourlyEmployeeSalesDetail);
                    }
                    HourlySalesAndLaborDetail detail = null;
                    if (!hourlyEmployeeSalesDetail.Details.TryGetValue(kvp.Key, out detail))
                    {
                        detail = new HourlySalesAndLaborDetail
                        {
                            Hour = kvp.Key
                        };
                        hourlyEmployeeSalesDetail.Details.Add(kvp.Key, detail);
                    }

                    // Each pay factor's minutes are added to the hour and priced separately at the
                    // shift's pay rate. For example, 30 minutes under one factor and 15 under
                    // another give 45 labor minutes and the sum of two wage calculations.
                    foreach (var key in kvp.Value.MinutesByFactor)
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
