/*
 * Produces one employee's timecard for the current pay period, or for the one before it.
 * GenerateReport loads that employee's shifts through the IShiftService registered with the
 * service provider. It copies each non-deleted shift, its minutes per pay factor and its breaks
 * into RegisterEmployeeTimecardData. GeneratePrintJob passes that data to the printing helper for
 * the current terminal.
 */
using System;
using System.Linq;
using Syrator.Services;
using Pos.Labor;
using Pos.Clients;
using Pos.Reports;
using Pos.Windows;
using RegisterPrintHelper = Pos.Register.Printing.RegisterPrintHelper;

namespace Pos.Register.Service
{
    internal class EmployeeTimecardReportGenerator : ReportGenerator
    {
        /// <summary>
        /// Keys into MinutesWorked.MinutesByFactor: regular, overtime and extended pay multipliers.
        /// </summary>
        private const decimal RegularFactor = 1.0m;
        private const decimal OvertimeFactor = 1.5m;
        private const decimal ExtendedFactor = 2.0m;

        public override PrintJob GeneratePrintJob(ReportData reportData)
        {
            ClientInterface state = PosWindowsClient.ClientInterface;
            var terminal =
                (RegisterTerminal) state.Terminals.GetById(PosWindowsClient.ClientInterface.CurrentTerminalId);
            // Returns null when the current terminal is not found; otherwise it casts reportData,
            // which must be RegisterEmployeeTimecardData.
            return terminal == null
                       ? null
                       : RegisterPrintHelper.CreateEmployeeTimeCard(terminal.Id, terminal.LocalPrinterId,
                                                                    ((RegisterEmployeeTimecardData) reportData));
        }

        public override ReportData GenerateReport(ReportCriteriaBase reportCriteria)
        {
            EmployeeTimecardCriteria timecardCriteria = (EmployeeTimecardCriteria) reportCriteria;

            ClientInterface state = PosWindowsClient.ClientInterface;
            var period = PayPeriodHelper.GetPeriod(state.BusinessDate, state.Options);
            // The day before the current period's start falls in the previous period; the MinValue
            // check keeps AddDays(-1) from going below DateTime.MinValue.
            if (timecardCriteria.PreviousPayPeriod && period.Start > DateTime.MinValue)
            {
                period = PayPeriodHelper.GetPeriod(period.Start.AddDays(-1), state.Options);
            }

            // Only the first employee id is used; First() throws InvalidOperationException if the
            // criteria list is empty.
            var shifts = Syrator.Services.ServiceProvider.Instance.GetService<
                Pos.Register.Interfaces.LaborService.IShiftService>().GetShiftsForEmployee(
                timecardCriteria.EmployeeIds.First(), period);

            var data = new RegisterEmployeeTimecardData
                           {
                               PayPeriod = period
                           };

            foreach (var shift in shifts.Values)
            {
                if (!shift.Deleted)
                {
                    var shiftData = new RegisterEmployeeShiftData
                                        {
                                            StartTime = shift.StartTime,
                                            EndTime = shift.EndTime,
                                            EmployeeId = shift.EmployeeId,
                                            JobId = shift.JobId,
                                            IsClockedIn = shift.IsClockedIn
                                        };
                    // Each factor is copied only when present and positive, so missing or zero
                    // entries leave the property at its default; the copied value is the
                    // MinutesByFactor entry itself.
                    if (shift.MinutesWorked.MinutesByFactor.ContainsKey(RegularFactor) &&
                        shift.MinutesWorked.MinutesByFactor[RegularFactor] > 0)
                    {
                        shiftData.RegularHours = shift.MinutesWorked.MinutesByFactor[RegularFactor];
                    }
                    if (shift.MinutesWorked.MinutesByFactor.ContainsKey(OvertimeFactor) &&
                        shift.MinutesWorked.MinutesByFactor[OvertimeFactor] > 0)
                    {
                        shiftData.OvertimeHours =
                            shift.MinutesWorked.MinutesByFactor[OvertimeFactor];
                    }
                    if (shift.MinutesWorked.MinutesByFactor.ContainsKey(ExtendedFactor) &&
                        shift.MinutesWorked.MinutesByFactor[ExtendedFactor] > 0)
                    {
                        shiftData.ExtendedHours = shift.MinutesWorked.MinutesByFactor[ExtendedFactor];
                    }

                    foreach (var shiftBreak in shift.Breaks)
                    {
                        shiftData.Breaks.Add(new RegisterEmployeeBreakData
                                                 {StartTime = shiftBreak.StartTime, EndTime = shiftBreak.EndTime});
                    }

                    data.Shifts.Add(shiftData);
                }
            }

            return data;
        }
    }
}
