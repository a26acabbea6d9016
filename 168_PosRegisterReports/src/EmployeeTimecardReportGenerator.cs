/*
 * Builds and prints one employee's timecard. GenerateReport picks the pay period holding the
 * business date, or the one before it, and loads that employee's shifts for it. It turns each
 * non-deleted shift into shift data with its minutes at factors 1.0, 1.5 and 2.0 and its breaks.
 * GeneratePrintJob passes the result to the facade for the current register terminal.
 */
using Syrator.Foundation;
using Pos.Clients;
using Pos.Reports;
using System.Linq;
using TDateRange = Syrator.Foundation.DateRange;

namespace Pos.Register.Reports
{
    public class EmployeeTimecardReportGenerator : ReportGenerator
    {
        public EmployeeTimecardReportGenerator(IReportFacade reportFacade)
            : base(reportFacade)
        {
        }

        public override PrintJob GeneratePrintJob(Pos.Reports.ReportData reportData)
        {
            RegisterTerminal registerTerminal = ((RegisterTerminal)_reportFacade.CurrentTerminal);
            if (registerTerminal != null)
            {
                return _reportFacade.CreateEmployeeTimeCard(registerTerminal.Id, registerTerminal.LocalPrinterId, (RegisterEmployeeTimecardData)reportData);
            }

            return null;
        }

        public override Pos.Reports.ReportData GenerateReport(ReportCriteriaBase reportCriteria)
        {
            EmployeeTimecardCriteria timecardCriteria = (EmployeeTimecardCriteria)reportCriteria;
            TDateRange period = _reportFacade.GetPeriod(_reportFacade.BusinessDate, _reportFacade.Options);
            // The previous period is the one holding the day before the current period's start.
            // The MinValue check keeps AddDays(-1) from going below DateTime.MinValue, which would
            // throw.
            if (timecardCriteria.PreviousPayPeriod && period.Start > System.DateTime.MinValue)
            {
                period = _reportFacade.GetPeriod(period.Start.AddDays(-1), _reportFacade.Options);
            }

            // Only the first employee id is used; an empty list makes First() throw.
            var shifts = _reportFacade.GetShiftsForEmployee(timecardCriteria.EmployeeIds.First(), period);

            RegisterEmployeeTimecardData returnData = new RegisterEmployeeTimecardData()
            {
                PayPeriod = period,
            };

            foreach (var rawShift in shifts.Values)
            {
                if (rawShift.Deleted)
                    continue;

                RegisterEmployeeShiftData shiftData = new RegisterEmployeeShiftData()
                {
                    StartTime = rawShift.StartTime,
                    EndTime = rawShift.EndTime,
                    EmployeeId = rawShift.EmployeeId,
                    JobId = rawShift.JobId,
                    IsClockedIn = rawShift.IsClockedIn,
                };

                // Each field gets the raw minute total stored under its factor, and only when that
                // total is positive. Minutes under any other factor are not copied.
                if (rawShift.MinutesWorked.MinutesByFactor.ContainsKey(1.0m) && rawShift.MinutesWorked.MinutesByFactor[1.0m] > 0)
                {
                    shiftData.RegularHours = rawShift.MinutesWorked.MinutesByFactor[1.0m];
                }

                if (rawShift.MinutesWorked.MinutesByFactor.ContainsKey(1.5m) && rawShift.MinutesWorked.MinutesByFactor[1.5m] > 0)
                {
                    shiftData.OvertimeHours = rawShift.MinutesWorked.MinutesByFactor[1.5m];
                }

                if (rawShift.MinutesWorked.MinutesByFactor.ContainsKey(2.0m) && rawShift.MinutesWorked.MinutesByFactor[2.0m] > 0)
                {
                    shiftData.ExtendedHours =  rawShift.MinutesWorked.MinutesByFactor[2.0m];
                }

                // Breaks are copied as start and end times only.
                foreach (var rawBreak in rawShift.Breaks)
                {
                    shiftData.Breaks.Add(new RegisterEmployeeBreakData()
                    {
                        StartTime = rawBreak.StartTime,
                        EndTime = rawBreak.EndTime
                    });
                }

                returnData.Shifts.Add(shiftData);
            }

            return returnData;
        }
    }
}
