/*
 * Lists the employees who are currently clocked in, grouped by their current job, and prints the
 * list on the current terminal's printer. GenerateReport returns only an empty data object.
 * GeneratePrintJob fills it from live employee state, so the printed list reflects the moment of
 * printing.
 */
using Pos.Windows;
using Pos.Reports;
using System.Linq;
using Pos.Clients;
using Pos.State;
using System;
using Pos.State.Labor;
using Pos.Register.Printing;
using Pos.Labor;
using Pos.Settings;
namespace Pos.Register.Service;

internal class RegisterEmployeesClockedInReportGenerator : ReportGenerator
{
    public override PrintJob GeneratePrintJob(ReportData reportData)
    {
        var ci = PosWindowsClient.ClientInterface;
        var data = (RegisterEmployeesClockedInData)reportData;
        var t = (RegisterTerminal)ci.Terminals.GetById(ci.CurrentTerminalId);
        // With no current terminal, nothing is gathered and null is returned.
        if (t == null) return null;

        foreach (var employee in ci.Settings.Employees.Values.Where(emp => !emp.IsDeleted))
        {
            var empState = ci.GetEmployeeState(employee.Id);

            if (!empState.IsClockedIn) continue;

            // Job groups are reused by job id, so employees who share a job print under one job
            // entry.
            var job = data.Jobs.GetRegisterEmployeeJobDetail(empState.CurrentJob.JobId);
            if (job == null)
            {
                var jb = ci.Settings.Jobs.GetById(empState.CurrentJob.JobId);
                job = new RegisterEmployeeJobDetail
                {
                    JobId = jb.Id,
                    JobName = jb.Name,
                };
                data.Jobs.Add(job);
            }

            var detail = new RegisterEmployeesClockedInDetail
            {
                EmployeeName = employee.FullName,
                StartTime = empState.Shifts.CurrentShift.StartTime.ToLocalTime(),
                OnBreak = empState.IsOnBreak
            };
            if (detail.OnBreak)
            {
                // If several undeleted, clocked-in shifts have a current break, the last one
                // visited sets BreakTime. CalculateTotalMinutes gives whole minutes, so 12 minutes
                // becomes 00:12:00.
                foreach (var shift in empState.Shifts.Values.Where(i => !i.Deleted))
                {
                    if (shift.IsClockedIn && shift.CurrentBreak != null)
                    {
                        var breakMinutes = LaborCalculator.Default.CalculateTotalMinutes(shift.CurrentBreak);
                        detail.BreakTime = new TimeSpan(0, breakMinutes, 0);
                    }
                }
            }
            job.Details.Add(detail);
        }

        return RegisterPrintHelper.CreateEmployeesClockedInReport(t.Id, t.LocalPrinterId, data);
    }

    public override ReportData GenerateReport(ReportCriteriaBase reportCriteria) => new RegisterEmployeesClockedInData();
}
