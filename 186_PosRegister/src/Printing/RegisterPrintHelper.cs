/*
 * Builds printed register reports and employee slips as PrintJob line lists. The Create methods
 * share a frame: StartReport writes the title, the client's business date and a double line. The
 * body is then filled from the given data or from the global client state and orders, and
 * EndReport adds three blank lines and a cut; these methods return the job without queueing it.
 * The Print methods build and queue their own jobs, with slips going to the current terminal's
 * local printer under a short expiry and chits going through ChitPrintTask. Amounts print in the
 * current culture's currency format, and work times print through Minutes as hours and minutes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pos.Register.Resources;
using Pos.Register.Service;
using Pos.Reports;
using Pos.Windows;

namespace Pos.Register.Printing
{
    /// <summary>
    /// Builds the register's printed reports: each job goes from the terminal to its local printer,
    /// with a title, the business date and the report's lines.
    /// </summary>
    public static class RegisterPrintHelper
    {
        public static PrintJob CreateDailyClockInOutSummary(int terminalId, int printerId, DailyClockInOutSummaryData data)
        {
            var job = StartReport(terminalId, printerId, "Daily Clock In/Out Summary");
            // For each job this prints the job name and group, then for each employee each shift
            // as start-end, shift item name and its time in h:mm, then the employee's total; a
            // dashed line closes each job.
            foreach (var job2 in data.Jobs)
            {
                job.AddLeftAndRightLine(job2.JobName, job2.GroupName);
                foreach (var detail in job2.Details)
                {
                    job.AddLine(detail.EmployeeName);
                    foreach (var shift in detail.ShiftDetails)
                    {
                        job.AddLeftCenterRightLine(shift.StartTime.ToShortTimeString() + "-" + shift.EndTime, shift.ShiftItemName, Minutes(shift.Time));
                    }
                    job.AddLeftAndRightLine(ReportContent.Total, Minutes(detail.ShiftTotal));
                }
                job.AddFilledLine('-');
            }
            return EndReport(job);
        }

        public static PrintJob CreateDailySalesReport(int terminalId, int printerId, DailySalesData data)
        {
            var job = StartReport(terminalId, printerId, "Daily Sales Summary");
            AddAmount(job, ReportContent.GrossSales, data.GrossSales);
            AddAmount(job, ReportContent.Discounts, data.Discounts);
            AddAmount(job, ReportContent.Promotions, data.Promotions);
            AddAmount(job, ReportContent.Refunds, data.Refunds);
            AddAmount(job, ReportContent.NetSales, data.NetSales);
            AddAmount(job, ReportContent.Surcharges, data.Surcharges);
            AddAmount(job, ReportContent.ServiceCharges, data.ServiceCharges);
            AddAmount(job, ReportContent.Gratuities, data.Gratuities);
            AddAmount(job, ReportContent.Taxes, data.TaxAmount);
            AddAmount(job, ReportContent.Rounding, data.Rounding);
            AddAmount(job, ReportContent.TotalSales, data.TotalSales);
            AddAmount(job, ReportContent.TotalVoids, data.VoidAmount);
            job.AddLeftAndRightLine(ReportContent.Checks, data.OrderCount.ToString());
            job.AddFilledLine('-');
            // One line per tender: its name, count and amount.
            foreach (var tender in data.TenderDetails)
            {
                job.AddLeftCenterRightLine(tender.TenderName, tender.Count.ToString(), tender.Amount.ToString("C"));
            }
            job.AddFilledLine('-');
            AddAmount(job, ReportContent.StartingBank, data.StartingBank);
            AddAmount(job, ReportContent.CashPayments, data.CashPayments);
            AddAmount(job, ReportContent.NonCashOrCreditPayments, data.NonCashPayments);
            AddAmount(job, ReportContent.DeclaredCash, data.DeclaredCash);
            // Sales per labor hour is net sales times 60 over labor minutes; e.g. 900.00 over 480
            // minutes gives 900 × 60 / 480 = 112.50. The line is left out when labor minutes are 0
            // or less, which also avoids a decimal division by zero.
            if (data.LaborMinutes > 0)
            {
                AddAmount(job, ReportContent.DailySalesSummary_SalesPerLaborHour, data.NetSales * 60 / data.LaborMinutes);
            }
            return EndReport(job);
        }

        public static PrintJob CreateEmployeesClockedInReport(int terminalId, int printerId, RegisterEmployeesClockedInData data)
        {
            var job = StartReport(terminalId, printerId, PrintCaptions.StillClockedIn);
            foreach (var jobDetail in data.Jobs)
            {
                job.AddLine(jobDetail.JobName);
                foreach (var detail in jobDetail.Details)
                {
                    // The third column shows the break time only for an employee on break and is
                    // blank otherwise.
                    job.AddLeftCenterRightLine(detail.EmployeeName, detail.StartTime.ToShortTimeString(), detail.OnBreak ? detail.BreakTime.ToString(@"hh\:mm") : string.Empty);
                }
                job.AddFilledLine('-');
            }
            return EndReport(job);
        }

        public static PrintJob CreateEmployeeTimeCard(int terminalId, int printerId, RegisterEmployeeTimecardData data)
        {
            var job = StartReport(terminalId, printerId, "Employee Timecard");
            job.AddCenteredLine(data.PayPeriod.Start.ToShortDateString() + " - " + data.PayPeriod.End.ToShortDateString());
            var state = PosWindowsClient.ClientInterface;
            // Shifts are grouped by employee in first-appearance order; an employee not found in
            // state prints as the id.
            foreach (var employeeShifts in data.Shifts.GroupBy(s => s.EmployeeId))
            {
                job.AddLine(state.Employees.GetById(employeeShifts.Key)?.FullName ?? employeeShifts.Key.ToString());
                foreach (var shift in employeeShifts)
                {
                    // A shift still clocked in prints the still-clocked-in caption instead of an
                    // end time. Its third column, like the employee total, sums RegularHours,
                    // OvertimeHours and ExtendedHours and passes that through Minutes.
                    job.AddLeftCenterRightLine(shift.StartTime.ToString("g"),
                                               shift.IsClockedIn ? PrintCaptions.StillClockedIn : shift.EndTime.ToShortTimeString(),
                                               Minutes(shift.RegularHours + shift.OvertimeHours + shift.ExtendedHours));
                }
                job.AddLeftAndRightLine(ReportContent.Total, Minutes(employeeShifts.Sum(s => s.RegularHours + s.OvertimeHours + s.ExtendedHours)));
                job.AddFilledLine('-');
            }
            return EndReport(job);
        }

        /// <summary>
        /// The current employee's sales of the day on this terminal's business date.
        /// </summary>
        public static PrintJob CreateFohEmployeeSales(int terminalId, int printerId)
        {
            var job = StartReport(terminalId, printerId, "Employee Sales");
            var state = PosWindowsClient.ClientInterface;
            // Only orders owned by the current employee count; with none, the report shows 0
            // checks and zero sales.
            var orders = DataAccessHelper.GetOrders().Where(o => o.OwnerEmployeeId == state.CurrentEmployeeId).ToList();
            job.AddLine(state.Employees.GetById(state.CurrentEmployeeId)?.FullName);
            job.AddLeftAndRightLine(ReportContent.Checks, orders.Count.ToString());
            AddAmount(job, ReportContent.GrossSales, orders.Sum(o => o.GrossSales));
            AddAmount(job, ReportContent.NetSales, orders.Sum(o => o.NetSales));
            return EndReport(job);
        }

        public static PrintJob CreateFohItemAvailabilityReport(int terminalId, int printerId, FohItemAvailabilityData data)
        {
            var job = StartReport(terminalId, printerId, "Item Availability");
            foreach (var detail in data.Details)
            {
                job.AddLeftAndRightLine(detail.ItemName, detail.Quantity.ToString());
            }
            return EndReport(job);
        }

        public static PrintJob CreateHourly(int terminalId, int printerId, RegisterHourlySalesData data)
        {
            var job = StartReport(terminalId, printerId, "Hourly Sales");
            // Hours print in ascending order, each followed by its destinations indented two
            // spaces; the total sums orders and net sales over all hours.
            foreach (var hour in data.Summary.Hours.Values.OrderBy(h => h.Hour))
            {
                job.AddLeftCenterRightLine(Hour(hour.Hour), hour.Orders.ToString(), hour.NetSales.ToString("C"));
                foreach (var destination in hour.Destinations.Values)
                {
                    job.AddLeftCenterRightLine("  " + destination.Name, destination.Count.ToString(), destination.Amount.ToString("C"));
                }
            }
            job.AddFilledLine('-');
            job.AddLeftCenterRightLine(ReportContent.Total, data.Summary.Hours.Values.Sum(h => h.Orders).ToString(), data.Summary.Hours.Values.Sum(h => h.NetSales).ToString("C"));
            return EndReport(job);
        }

        public static PrintJob CreateHourlySalesAndLabor(int terminalId, int printerId, HourlySalesAndLaborData data)
        {
            var job = StartReport(terminalId, printerId, "Hourly Sales and Labor");
            AddSalesAndLabor(job, data.Details.Values);
            return EndReport(job);
        }

        public static PrintJob CreateHourlySalesPerLaborHour(int terminalId, int printerId, HourlySalesAndLaborData data)
        {
            var job = StartReport(terminalId, printerId, "Hourly Sales per Labor Hour");
            job.AddLeftCenterRightLine(ReportContent.HourlySalesPerLaborHour_TimeHeader, ReportContent.HourlySalesPerLaborHour_LaborHoursHeader, ReportContent.HourlySalesPerLaborHour_SalesPerLaborHourHeader);
            foreach (var detail in data.Details.Values.OrderBy(d => d.Hour))
            {
                // An hour with 0 labor minutes prints 0.00 instead of dividing; otherwise e.g.
                // 300.00 net with 90 labor minutes gives 300 × 60 / 90 = 200.00.
                job.AddLeftCenterRightLine(Hour(detail.Hour), Minutes(detail.LaborMinutes),
                                           (detail.LaborMinutes == 0 ? 0m : detail.NetSales * 60 / detail.LaborMinutes).ToString("C"));
            }
            return EndReport(job);
        }

        /// <summary>
        /// The items sold, by revenue center: quantity and value of each, and the totals.
        /// </summary>
        public static PrintJob CreateProductMixReport(int terminalId, int printerId, ProductMixData data)
        {
            var job = StartReport(terminalId, printerId, "Product Mix");
            // Revenue centers print in the order they first appear in Details, not sorted; the
            // totals run over all centers.
            foreach (var revenueCenter in data.Details.GroupBy(d => d.RevenueCenterName))
            {
                job.AddLine(revenueCenter.Key);
                foreach (var detail in revenueCenter)
                {
                    job.AddLeftCenterRightLine(detail.ItemName, detail.TotalQuantity.ToString(), detail.TotalValue.ToString("C"));
                }
            }
            job.AddFilledLine('-');
            job.AddLeftCenterRightLine(ReportContent.Total, data.Details.Sum(d => d.TotalQuantity).ToString(), data.Details.Sum(d => d.TotalValue).ToString("C"));
            return EndReport(job);
        }

        /// <summary>
        /// The register's sales summary: its totals in the order the reports show them.
        /// </summary>
        public static PrintJob CreateSalesSummary(int terminalId, int printerId, RegisterSalesData data)
        {
            var job = StartReport(terminalId, printerId, "Sales Summary");
            // Each summary item carries its own format string for Total, so amounts and counts can
            // print differently.
            foreach (var item in ReportHelper.GetOrderedSummary(data.Summaries, PosWindowsClient.ClientInterface.Options.Accounting.Reporting))
            {
                // An item with no name is a blank separator line.
                if (item.Name == null)
                    job.AddNewLine();
                else
                    job.AddLeftAndRightLine(item.Name, item.Total.ToString(item.Format));
            }
            return EndReport(job);
        }

        public static PrintJob CreateSectionSalesAndLabor(int terminalId, int printerId, HourlySalesAndLaborBySectionData data)
        {
            var job = StartReport(terminalId, printerId, "Sales and Labor by Section");
            var state = PosWindowsClient.ClientInterface;
            foreach (var section in data.Sections.Values)
            {
                // A section not found in state prints as its id; each section gets its own hourly
                // lines and total.
                job.AddLine(state.Sections.GetById(section.SectionId)?.Name ?? section.SectionId.ToString());
                AddSalesAndLabor(job, section.Details.Values);
            }
            return EndReport(job);
        }

        /// <summary>
        /// The average time of the day's orders, by the hour they were reported in.
        /// </summary>
        public static PrintJob CreateSpeedOfServiceByHour(int terminalId, int printerId)
        {
            var job = StartReport(terminalId, printerId, "Speed of Service by Hour");
            var location = PosWindowsClient.ClientInterface.Settings.Options.Location;
            job.AddLeftCenterRightLine(ReportContent.Hour, ReportContent.Checks, ReportContent.AverageTime);
            // Orders are grouped by the hour of their ReportedTime in the location's local time,
            // so hours with no orders are absent, and the sort lists hours from midnight on.
            foreach (var hour in DataAccessHelper.GetOrders().GroupBy(o => location.GetLocalTime(o.ReportedTime).Hour).OrderBy(h => h.Key))
            {
                // The ticks are averaged as a double and truncated back to whole ticks; e.g.
                // orders of 90 s and 150 s average 120 s and print 00:02:00. The hh part is only
                // the hours component, so an average of a day or more loses its days.
                var average = TimeSpan.FromTicks((long)hour.Average(o => o.TotalTime.Ticks));
                job.AddLeftCenterRightLine(Hour(hour.Key), hour.Count().ToString(), average.ToString(@"hh\:mm\:ss"));
            }
            return EndReport(job);
        }

        /// <summary>
        /// The chits of the items sent to the kitchen, or of the items voided, on their printers.
        /// </summary>
        public static void PrintChits(Pos.State.Order order, IList<Pos.State.Ordering.OrderItem> itemsToPrint, int destinationId, int terminalId, bool isVoid, Microsoft.Extensions.Logging.ILoggerFactory loggerFactory)
        {
            var clientInterface = PosWindowsClient.ClientInterface;
            // A void prints through VoidItemChitPrintTask and anything else through
            // SendOrderChitPrintTask; the cast gives the conditional a common type.
            ChitPrintTask task = isVoid
                ? new VoidItemChitPrintTask(clientInterface, order, itemsToPrint, destinationId, terminalId, loggerFactory)
                : (ChitPrintTask)new SendOrderChitPrintTask(clientInterface, order, itemsToPrint, destinationId, terminalId, loggerFactory);
            task.Print();
        }

        /// <summary>
        /// The slip of an employee's clock in, on this terminal's local printer.
        /// </summary>
        public static void PrintClockIn(Pos.State.Labor.Shift shift)
        {
            PrintShiftSlip(PrintCaptions.EmployeeClockIn, shift, shift.StartTime);
        }

        /// <summary>
        /// The slip of an employee's clock out, on this terminal's local printer.
        /// </summary>
        public static void PrintClockOut(Pos.State.Labor.Shift shift)
        {
            PrintShiftSlip(PrintCaptions.EmployeeClockOut, shift, shift.EndTime);
        }

        /// <summary>
        /// The slip of a shift edit: who edited it, and the shift's times before and after.
        /// </summary>
        public static void PrintShiftEdit(int editedByEmployeeId, Pos.State.Labor.Shift before, Pos.State.Labor.Shift after)
        {
            var client = PosWindowsClient.ClientInterface;
            // The cast to RegisterTerminal requires the current terminal to be one; the slip goes
            // to that terminal's LocalPrinterId.
            var terminal = (Pos.Clients.RegisterTerminal)client.Terminals.GetById(client.CurrentTerminalId);
            var job = new PrintJob(terminal.Id, terminal.LocalPrinterId);
            job.AddCenteredLine(PrintCaptions.ShiftEditedOn + " " + DateTime.Now.ToString("g"));
            job.AddFilledLine('=');
            job.AddLine(client.Settings.Employees.GetById(after.EmployeeId)?.FullName);
            // With no before shift only the new times print; an EndTime equal to DateTime.MinValue
            // prints as a blank end.
            if (before != null)
            {
                job.AddLeftAndRightLine(before.StartTime.ToString("g"), before.EndTime == DateTime.MinValue ? string.Empty : before.EndTime.ToString("g"));
            }
            job.AddLeftAndRightLine(after.StartTime.ToString("g"), after.EndTime == DateTime.MinValue ? string.Empty : after.EndTime.ToString("g"));
            job.AddLine(PrintCaptions.EditedBy + " " + client.Settings.Employees.GetById(editedByEmployeeId)?.FullName);
            // Queued at once with an expiry of PrintJobExpireShortTime minutes from now, the same
            // as the clock slips.
            PrintingService.AddJob(EndReport(job), DateTime.Now.AddMinutes(Pos.Windows.Ordering.Printing.OrderingPrintHelper.PrintJobExpireShortTime));
        }

        /// <summary>
        /// Shared by clock in and clock out: it prints the title, the employee name, the job name
        /// and the given time in the general short format.
        /// </summary>
        private static void PrintShiftSlip(string title, Pos.State.Labor.Shift shift, DateTime time)
        {
            var client = PosWindowsClient.ClientInterface;
            var terminal = (Pos.Clients.RegisterTerminal)client.Terminals.GetById(client.CurrentTerminalId);
            var job = new PrintJob(terminal.Id, terminal.LocalPrinterId);
            job.AddCenteredLine(title);
            job.AddFilledLine('=');
            job.AddLine(client.Settings.Employees.GetById(shift.EmployeeId)?.FullName);
            job.AddLine(client.Settings.Jobs.GetById(shift.JobId)?.Name);
            job.AddLine(time.ToString("g"));
            PrintingService.AddJob(EndReport(job), DateTime.Now.AddMinutes(Pos.Windows.Ordering.Printing.OrderingPrintHelper.PrintJobExpireShortTime));
        }

        private static void AddAmount(PrintJob job, string caption, decimal amount)
        {
            job.AddLeftAndRightLine(caption, amount.ToString("C"));
        }

        private static void AddSalesAndLabor(PrintJob job, IEnumerable<HourlySalesAndLaborDetail> details)
        {
            // Lines go by ascending hour with net sales and labor dollars, then their totals and a
            // dashed line; details is enumerated three times, so a lazy sequence is evaluated
            // three times.
            foreach (var detail in details.OrderBy(d => d.Hour))
            {
                job.AddLeftCenterRightLine(Hour(detail.Hour), detail.NetSales.ToString("C"), detail.LaborDollars.ToString("C"));
            }
            job.AddLeftCenterRightLine(ReportContent.Total, details.Sum(d => d.NetSales).ToString("C"), details.Sum(d => d.LaborDollars).ToString("C"));
            job.AddFilledLine('-');
        }

        /// <summary>
        /// Formats an hour of the day as today's time at that hour in the culture's short time
        /// format, e.g. 14 gives 2:00 PM under en-US.
        /// </summary>
        private static string Hour(int hour) => DateTime.Today.AddHours(hour).ToShortTimeString();

        /// <summary>
        /// Truncates to whole minutes, then splits them into hours and two-digit minutes: 135.7
        /// becomes 135, printed as 2:15.
        /// </summary>
        private static string Minutes(double minutes) => (int)minutes / 60 + ":" + ((int)minutes % 60).ToString("00");

        private static PrintJob StartReport(int terminalId, int printerId, string title)
        {
            var job = new PrintJob(terminalId, printerId);
            job.AddCenteredLine(title);
            // The date is the client's BusinessDate, not the time of printing.
            job.AddCenteredLine(PrintCaptions.BusinessDate + ": " + PosWindowsClient.ClientInterface.BusinessDate.ToShortDateString());
            job.AddFilledLine('=');
            return job;
        }

        private static PrintJob EndReport(PrintJob job)
        {
            // The same ending as a chit: three blank lines, then a cut.
            job.AddNewLines(3);
            job.AddCut();
            return job;
        }
    }
}
