using System;
using System.Linq;
using Syrator.Extensions;
using Pos.Labor;
using Pos.Clients;
using Pos.Reports;
using Pos.Windows;
using RegisterPrintHelper = Pos.Register.Printing.RegisterPrintHelper;
using ReportContent = Pos.Register.Resources.ReportContent;

namespace Pos.Register.Service
{
    internal class DailyClockInOutSummaryReportGenerator : ReportGenerator
    {
        /// <summary>
        /// Returns null when the current terminal is not found, before any summary data is touched;
        /// otherwise the passed-in data gains one JobDetail per job seen and one
        /// DailyClockInOutDetail per shift.
        /// </summary>
        public override PrintJob GeneratePrintJob(ReportData reportData)
        {
            // Captured once so every open shift and open break in the report is measured against
            // the same instant.
            DateTime now = DateTime.Now;
            ClientInterface state = PosWindowsClient.ClientInterface;
            // The cast throws InvalidCastException unless the caller passes the object produced by
            // GenerateReport or another DailyClockInOutSummaryData.
            var summaryData = (DailyClockInOutSummaryData) reportData;
            var terminal =
                (RegisterTerminal) state.Terminals.GetById(PosWindowsClient.ClientInterface.CurrentTerminalId);
            
            if (terminal == null)
            {
                return null;
            }

            // Set for each shift: true only when that shift's job had no JobDetail yet, so the new
            // detail is added to summaryData.Jobs after its first row is attached.
            bool isNewItem = false;
            foreach (var emp in state.Settings.Employees.Values.Where(emp => !emp.IsDeleted))
            {
                Pos.State.EmployeeState employStat = state.GetEmployeeState(emp.Id);
                int jobId = 0;
                foreach (var shift in employStat.Shifts)
                {
                    jobId = shift.Value.JobId;
                    DateTime startTime = shift.Value.StartTime.ToLocalTime();
                    // DateTime.MinValue marks a shift that has not ended yet; it is kept as
                    // MinValue rather than converted, so hasEnded can test it below.
                    DateTime endTime = shift.Value.EndTime == DateTime.MinValue ? DateTime.MinValue : shift.Value.EndTime.ToLocalTime();

                    // Existing JobDetail entries are reused, so shifts from different employees on
                    // the same job land under one heading.
                    var shiftJobDetail = summaryData.Jobs.GetJobDetail(jobId);

                    if (shiftJobDetail == null)
                    {
                        var job = state.Settings.Jobs.GetById(jobId);
                        // Picks the name of the labor group containing this job that has the
                        // fewest job ids; with no matching group the name is null.
                        var groupName = state.LaborGroups.Where(
                                                  lg => lg.Value.JobIds.Contains(job.Id))
                                              .OrderBy(lg => lg.Value.JobIds.Count)
                                              .Select(lg => lg.Value.Name)
                            .FirstOrDefault();
                        shiftJobDetail = new JobDetail
                        {
                            JobId = job.Id,
                            JobName = job.Name,
                            GroupName = groupName
                        };
                        isNewItem = true;
                    }
                    else
                    {
                        isNewItem = false;
                    }

                    // Starts every shift with one open segment from clock-in whose EndTime is
                    // still null; the break loop or the no-break branch closes it.
                    DailyClockInOutDetail clockInOutDetail = new DailyClockInOutDetail
                    {
                        EmployeeName = emp.FullName,
                        ShiftTotal = 0,
                        ShiftDetails = new ShiftDetails
                        {
                            new ShiftDetail
                            {
                                StartTime = startTime,
                                ShiftItemName = shiftJobDetail.JobName
                            },
                        }
                    };

                    var shiftBreaks = shift.Value.Breaks.ToList();
                    // True only when this shift is the employee's current shift and the employee
                    // is on break, matched by comparing local start times; the trailing work
                    // segment is then skipped, because the open break already runs to now.
                    var isCurrentShiftOnBreak = employStat.Shifts.CurrentShift != null &&
                                                employStat.IsOnBreak &&
                                                employStat.Shifts.CurrentShift.StartTime.ToLocalTime() == startTime;
                    var hasEnded = endTime != DateTime.MinValue;

                    // Holds the end of the previous break; MinValue means either no break has been
                    // processed yet or the previous break is still open.
                    DateTime prevEndTime = DateTime.MinValue;
                    if (shiftBreaks.Any())
                    {
                        foreach (var shiftBreak in shiftBreaks)
                        {
                            var breakStart = shiftBreak.StartTime.ToLocalTime();
                            var breakEnd = shiftBreak.EndTime == DateTime.MinValue ? DateTime.MinValue : shiftBreak.EndTime.ToLocalTime();

                            // From the second break on, adds the worked segment between the
                            // previous break's end and this break's start; after an open break
                            // prevEndTime is MinValue and no segment is added.
                            if (DateTime.MinValue != prevEndTime)
                            {
                                double minWorked = (breakStart.Subtract(prevEndTime)).ToDouble();
                                var shDetail = new ShiftDetail
                                {
                                    StartTime = prevEndTime,
                                    EndTime = breakStart.ToShortTimeString(),
                                    ShiftItemName = shiftJobDetail.JobName,
                                    Time = minWorked
                                };
                                clockInOutDetail.ShiftDetails.Add(shDetail);
                                clockInOutDetail.ShiftTotal += minWorked;
                            }

                            // Only the first break finds the opening segment with a null EndTime
                            // and closes it at the break start; later breaks find a break row
                            // last, whose EndTime is already a time or a dash.
                            if (clockInOutDetail.ShiftDetails.LastOrDefault().EndTime == null)
                            {
                                double secWorked = (breakStart.Subtract(clockInOutDetail.ShiftDetails.LastOrDefault().StartTime)).ToDouble();
                                clockInOutDetail.ShiftDetails.LastOrDefault().EndTime = breakStart.ToShortTimeString();
                                clockInOutDetail.ShiftDetails.LastOrDefault().Time = secWorked;
                                clockInOutDetail.ShiftTotal += secWorked;
                            }

                            // An open break is measured up to now, and its EndTime shows
                            // ReportContent.DashedShortLine instead of a time.
                            var tempEndTime = breakEnd != DateTime.MinValue ? breakEnd : now;
                            var breakDuration = (tempEndTime.Subtract(breakStart)).ToDouble();
                            var item = new ShiftDetail()
                            {
                                StartTime = breakStart,
                                EndTime = breakEnd != DateTime.MinValue ? breakEnd.ToShortTimeString() : ReportContent.DashedShortLine,
                                ShiftItemName = string.Concat( (breakEnd != DateTime.MinValue ? breakEnd : now).Subtract(breakStart).TotalMinutes.ToString("N0")," ",ReportContent.Minute.ToLower()," ",shiftBreak.Paid ? ReportContent.Paid.ToLower() : ReportContent.Unpaid.ToLower()),
                                Time = breakDuration
                            };
                            clockInOutDetail.ShiftDetails.Add(item);
                            // Every break row carries its duration, but only paid breaks count
                            // toward ShiftTotal.
                            clockInOutDetail.ShiftTotal += shiftBreak.Paid ? breakDuration : 0;
                            prevEndTime = breakEnd;
                        }

                        // Adds the last worked segment, from the last break's end to the shift
                        // end, or to now while the shift is open.
                        if (!isCurrentShiftOnBreak)
                        {
                            DateTime tempEndTime = hasEnded ? endTime : now;
                            double minWorked = (tempEndTime.Subtract(prevEndTime)).ToDouble();
                            var shDetail = new ShiftDetail()
                            {
                                StartTime = prevEndTime,
                                EndTime =
                                    (hasEnded
                                         ? endTime.ToShortTimeString()
                                         : ReportContent.DashedShortLine),
                                ShiftItemName = shiftJobDetail.JobName,
                                Time = minWorked
                            };

                            clockInOutDetail.ShiftDetails.Add(shDetail);
                            clockInOutDetail.ShiftTotal += minWorked;
                        }
                    }
                    else
                    {
                        // With no breaks, the opening segment is closed at the shift end, or at
                        // now with a dashed end time, and its hours become the whole ShiftTotal.
                        DateTime tempEndTime = hasEnded ? endTime : now;
                        double minWorked =
                            (tempEndTime.Subtract(
                                (clockInOutDetail.ShiftDetails.LastOrDefault().StartTime).ToLocalTime()))
                                .ToDouble();
                        clockInOutDetail.ShiftDetails.LastOrDefault().EndTime =
                            (hasEnded
                                 ? endTime.ToShortTimeString()
                                 : ReportContent.DashedShortLine);
                        clockInOutDetail.ShiftDetails.LastOrDefault().Time = minWorked;
                        clockInOutDetail.ShiftTotal += minWorked;
                    }

                    shiftJobDetail.Details.Add(clockInOutDetail);
                    if (isNewItem)
                    {
                        summaryData.Jobs.Add(shiftJobDetail);
                    }
                }
            }

            return RegisterPrintHelper.CreateDailyClockInOutSummary(terminal.Id, terminal.LocalPrinterId, summaryData);
        }

        /// <summary>
        /// Returns empty data; the content is gathered later in GeneratePrintJob from live state.
        /// </summary>
        public override ReportData GenerateReport(ReportCriteriaBase reportCriteria)
        {
            return new DailyClockInOutSummaryData();
        }
    }

    internal static class DailyClockInOutSummaryReportGeneratorExtension
    {
        /// <summary>
        /// Uses only the Hours and Minutes components, so seconds are dropped. The result is hours
        /// truncated, not rounded, to two decimals: 0h20m gives 20 / 60 = 0.333…, then 33.33
        /// truncated to 33, then 0.33.
        /// </summary>
        internal static double ToDouble(this TimeSpan timespan)
        {
            return Math.Truncate((new TimeSpan(timespan.Hours, timespan.Minutes, 0)).TotalMinutes / 60 * 100) / 100;
        }
    }
}
