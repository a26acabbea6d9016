using System;
using System.Linq;
using Pos.Clients;
using Pos.Historical;
using Pos.Reports;
using Pos.State.Labor;

namespace Pos.Register.Reports
{
    /// <summary>
    /// Generates a summary report of ClockInOuts grouped by job. For every job it lists the
    /// shifts worked, their breaks and the hours they add up to.
    /// </summary>
    public class DailyClockInOutSummaryReportGenerator : ReportGenerator
    {
        /// <summary>
        /// Printed in place of an end time while a shift or break is still open.
        /// </summary>
        public const string DashedShortLine = "-------";

        /// <summary>
        /// Initializes a new instance of the <see cref="DailyClockInOutSummaryReportGenerator" /> class.
        /// </summary>
        /// <param name="reportFacade">The report facade.</param>
        public DailyClockInOutSummaryReportGenerator(IReportFacade reportFacade) : base(reportFacade)
        {
        }

        /// <summary>
        /// Generates the print job.
        /// </summary>
        /// <param name="reportData">The report data</param>
        /// <returns>
        /// The <see cref="PrintJob" />
        /// </returns>
        public override PrintJob GeneratePrintJob(ReportData reportData)
        {
            // Captured once so every open shift and break in this run is measured to the same
            // instant.
            var now = DateTime.Now;
            var data = (DailyClockInOutSummaryData) reportData;
            var terminal = (RegisterTerminal) _reportFacade.CurrentTerminal;

            // Without a current terminal there is no terminal id or local printer to target, so no
            // print job is produced.
            if (terminal == null)
            {
                return null;
            }

            var newJobRow = false;
            foreach (var employee in _reportFacade.Employees.Values.Where(emp => !emp.IsDeleted))
            {
                var employeeState = _reportFacade.GetEmployeeState(employee.Id);
                var jobId = 0;
                foreach (var shifts in employeeState.Shifts)
                {
                    jobId = shifts.Value.JobId;

                    var startTime = shifts.Value.StartTime.ToLocalTime();

                    var endTime = shifts.Value.EndTime.ToLocalTime();

                    var jobDetail = data.Jobs.GetJobDetail(jobId);

                    if (jobDetail == null)
                    {
                        var job = _reportFacade.Jobs.GetById(jobId);
                        // Picks the labor group with the fewest jobs among those containing this
                        // job, so the narrowest group names the row; it is null when no group
                        // contains the job.
                        var group = _reportFacade.LaborGroups.Where(lg => lg.Value.JobIds.Contains(job.Id))
                            .OrderBy(lg => lg.Value.JobIds.Count).Select(lg => lg.Value.Name).FirstOrDefault();

                        jobDetail = new JobDetail
                        {
                            JobId = job.Id,
                            JobName = job.Name,
                            GroupName = @group
                        };
                        newJobRow = true;
                    }
                    else
                    {
                        newJobRow = false;
                    }

                    // The first segment starts at clock-in with no end yet; either the break loop
                    // or the no-break branch closes it.
                    var dailyClockInOutDetail = new DailyClockInOutDetail
                    {
                        EmployeeName = employee.FullName,
                        ShiftTotal = 0D,
                        ShiftDetails = new ShiftDetails {new ShiftDetail {StartTime = startTime, ShiftItemName = jobDetail.JobName}}
                    };

                    var breaks = shifts.Value.Breaks;

                    // True only when this shift is the employee's current one, matched by local
                    // start time, and the employee is on break; then no trailing work segment is
                    // added because work has not resumed.
                    var isOnBreak = employeeState.Shifts.CurrentShift != null &&
                                    employeeState.IsOnBreak &&
                                    employeeState.Shifts.CurrentShift.StartTime.ToLocalTime() == startTime;

                    // A shift that has not ended still has DateTime.MinValue as its end.
                    var hasClockedOut = shifts.Value.EndTime != DateTime.MinValue;

                    // Holds the end of the previous break; MinValue means no break has been
                    // handled yet.
                    var dateTime = DateTime.MinValue;
                    if (breaks.Any())
                    {
                        foreach (var brEak in breaks)
                        {
                            var bStartTime = brEak.StartTime.ToLocalTime();
                            var eEndTime = brEak.EndTime.ToLocalTime();

                            // From the second break on, the work between the previous break's end
                            // and this break's start becomes its own segment.
                            if (DateTime.MinValue != dateTime)
                            {
                                var shiftMinutes = bStartTime.Subtract(dateTime).ToDouble();

                                var nShiftDetail = new ShiftDetail
                                {
                                    StartTime = dateTime,
                                    EndTime = bStartTime.ToShortTimeString(),
                                    ShiftItemName = jobDetail.JobName,
                                    Time = shiftMinutes
                                };

                                dailyClockInOutDetail.ShiftDetails.Add(nShiftDetail);
                                dailyClockInOutDetail.ShiftTotal += shiftMinutes;
                            }

                            // Only the opening segment lacks an end time, so this closes it at the
                            // first break's start; every later segment or break row sets EndTime.
                            if (dailyClockInOutDetail.ShiftDetails.LastOrDefault().EndTime == null)
                            {
                                var shiftMinutes = bStartTime.Subtract(dailyClockInOutDetail.ShiftDetails.LastOrDefault().StartTime).ToDouble();

                                dailyClockInOutDetail.ShiftDetails.LastOrDefault().EndTime = bStartTime.ToShortTimeString();
                                dailyClockInOutDetail.ShiftDetails.LastOrDefault().Time = shiftMinutes;
                                dailyClockInOutDetail.ShiftTotal += shiftMinutes;
                            }

                            // An unfinished break is measured up to now and shown with the dashed
                            // end.
                            var breakEndTime = brEak.EndTime != DateTime.MinValue ? eEndTime : now;

                            var minutes = breakEndTime.Subtract(bStartTime).ToDouble();

                            // The item name shows the break length in whole minutes with its paid
                            // or unpaid label, while Time holds decimal hours.
                            var breakMinutes = new ShiftDetail
                            {
                                StartTime = bStartTime,
                                EndTime = brEak.EndTime != DateTime.MinValue ? eEndTime.ToShortTimeString() : DashedShortLine,
                                ShiftItemName = breakEndTime.Subtract(bStartTime).TotalMinutes.ToString("N0") + " " +
                                                _reportFacade.Label_Minute.ToLower() + " " + (brEak.Paid ? _reportFacade.Label_Paid.ToLower() : _reportFacade.Label_Unpaid.ToLower()),
                                Time = minutes
                            };
                            dailyClockInOutDetail.ShiftDetails.Add(breakMinutes);
                            // Unpaid breaks are listed but not counted. Example: clock-in 9:00,
                            // unpaid break 12:00 to 12:30 and clock-out 17:00 give 3.0 + 4.5 = 7.5
                            // hours.
                            dailyClockInOutDetail.ShiftTotal += brEak.Paid ? minutes : 0D;
                            dateTime = eEndTime;
                        }

                        if (!isOnBreak)
                        {
                            // The trailing segment runs from the last break's end to clock-out, or
                            // to now while the employee is still clocked in.
                            endTime = hasClockedOut ? endTime : now;
                            var shiftMinutes = endTime.Subtract(dateTime).ToDouble();
                            var sdShiftDetail = new ShiftDetail
                            {
                                StartTime = dateTime,
                                EndTime = hasClockedOut ? endTime.ToShortTimeString() : DashedShortLine,
                                ShiftItemName = jobDetail.JobName,
                                Time = shiftMinutes
                            };
                            dailyClockInOutDetail.ShiftDetails.Add(sdShiftDetail);
                            dailyClockInOutDetail.ShiftTotal += shiftMinutes;
                        }
                    }
                    else
                    {
                        // With no breaks, the single opening segment spans the whole shift and
                        // ends now if the employee has not clocked out.
                        endTime = hasClockedOut ? endTime : now;
                        var shiftMinutes = endTime.Subtract(dailyClockInOutDetail.ShiftDetails.LastOrDefault().StartTime.ToLocalTime()).ToDouble();
                        dailyClockInOutDetail.ShiftDetails.LastOrDefault().EndTime = hasClockedOut ? endTime.ToShortTimeString() : DashedShortLine;
                        dailyClockInOutDetail.ShiftDetails.LastOrDefault().Time = shiftMinutes;
                        dailyClockInOutDetail.ShiftTotal += shiftMinutes;
                    }
                    jobDetail.Details.Add(dailyClockInOutDetail);

                    // newJobRow is set again for every shift and is true only when data.Jobs had
                    // no row for this job, so each job row is added once, after its first detail.
                    if (newJobRow)
                    {
                        data.Jobs.Add(jobDetail);
                    }
                }
            }
            // The filled data, holding the job rows added above, goes with the terminal's id and
            // local printer to build the print job.
            return _reportFacade.CreateDailyClockInOutSummary(terminal.Id, terminal.LocalPrinterId, data);
        }

        /// <summary>
        /// Generates the report.
        /// </summary>
        /// <param name="reportCriteria">The report criteria.</param>
        /// <returns>
        /// The <see cref="ReportData" />
        /// </returns>
        public override ReportData GenerateReport(ReportCriteriaBase reportCriteria)
        {
            // The criteria are not read; this returns empty data, and GeneratePrintJob fills Jobs
            // from the facade's employees and shifts.
            return new DailyClockInOutSummaryData();
        }
    }

    internal static class DailyClockInOutSummaryReportGeneratorExtension
    {
        internal static double ToDouble(this TimeSpan timespan)
        {
            // Converts a span to decimal hours truncated to two places, using only its Hours and
            // Minutes parts, so days and seconds are dropped. Example: 1:25:40 gives 85 minutes,
            // 85/60*100 = 141.67, truncated to 141, giving 1.41.
            return Math.Truncate(new TimeSpan(timespan.Hours, timespan.Minutes, 0).TotalMinutes/60*100)/100;
        }
    }
}
