/*
 * Lists every non-deleted, clocked-in employee under their current job and prints the result for
 * the current register. GenerateReport only returns an empty data object. All filling happens in
 * GeneratePrintJob, which reads live employee state at print time and appends job rows and details
 * to whatever data it is given.
 */
using System;
using System.Linq;
using Pos.Reports;
using Pos.State;
using Pos.State.Labor;

namespace Pos.Register.Reports
{
	/// <summary>
	/// The class we use to generate the Register Employees Clocked In Report.
	/// </summary>
	public class RegisterEmployeesClockedInReportGenerator : ReportGenerator
	{
		public RegisterEmployeesClockedInReportGenerator(IReportFacade reportFacade)
			: base(reportFacade)
		{
		}

		public override PrintJob GeneratePrintJob(ReportData reportData)
		{
			RegisterEmployeesClockedInData reportOutData = (RegisterEmployeesClockedInData)reportData;
			Clients.RegisterTerminal registerTerminal = (Clients.RegisterTerminal)_reportFacade.CurrentTerminal;

			if (registerTerminal == null)
			{
				return null;
			}

			var employeesWithShifts = _reportFacade.Employees.Values.Where(emp => !emp.IsDeleted);

			foreach (Employee employee in employeesWithShifts)
			{
				EmployeeState employeeState = _reportFacade.GetEmployeeState(employee.Id);

				if (employeeState.IsClockedIn)
				{
					// A job row is created on first use per job id, so employees on the same job
					// are grouped under one row.
					RegisterEmployeeJobDetail jobDetail = reportOutData.Jobs.GetRegisterEmployeeJobDetail(employeeState.CurrentJob.JobId);

					if (jobDetail == null)
					{
						Job currentJob = _reportFacade.Jobs.GetById(employeeState.CurrentJob.JobId);

						jobDetail = new RegisterEmployeeJobDetail
						{
							JobId = currentJob.Id,
							JobName = currentJob.Name
						};
						reportOutData.Jobs.Add(jobDetail);
					}

					// The start time is the current shift's start converted with ToLocalTime,
					// which uses the machine's time zone and not the location option that the
					// hourly reports use.
					RegisterEmployeesClockedInDetail detail = new RegisterEmployeesClockedInDetail
					{
						EmployeeName = employee.FullName,
						StartTime = employeeState.Shifts.CurrentShift.StartTime.ToLocalTime(),
						OnBreak = employeeState.IsOnBreak
					};

					if (detail.OnBreak)
					{
                        var shifts = employeeState.Shifts.Values.Where(i => !i.Deleted);
                        
                        foreach (Shift shift in shifts)
						{
							// Break time comes from any non-deleted, clocked-in shift with an open
							// break; if several match, the last one visited wins.
							if (shift.IsClockedIn && shift.CurrentBreak != null)
							{
								int minutesWorked = _reportFacade.CalculateTotalMinutes(shift.CurrentBreak);
								detail.BreakTime = new TimeSpan(0, minutesWorked, 0);
							}
						}
					}
					jobDetail.Details.Add(detail);
				}
			}

			return _reportFacade.CreateEmployeesClockedInReport(registerTerminal.Id, registerTerminal.LocalPrinterId, reportOutData);
		}

		public override ReportData GenerateReport(ReportCriteriaBase reportCriteria)
		{
			return new RegisterEmployeesClockedInData();
		}
	}
}
