/*
 * Builds the business date's sales and labor figures per section and local hour, then has the
 * facade format them as a print job for the current register. GenerateReport first folds each
 * historical order into a section-then-hour bucket, keyed by the order's section and the hour of
 * its reported time in location local time. It then adds labor from each employee's shifts into
 * the same nested buckets, keyed by the job's section and the hour of the worked minutes. Either
 * pass creates buckets on first use, so a section or hour can carry sales with no labor, or labor
 * with no sales. GeneratePrintJob expects the data that GenerateReport returns.
 */
using System.Collections.Generic;
using Syrator.Foundation;
using Pos.Historical;
using Pos.Reports;
using Pos.State.Labor;

namespace Pos.Register.Reports
{
	/// <summary>
	/// The class we use to generate the Hourly Sales and Labor by Section Report.
	/// </summary>
	public class HourlySalesAndLaborBySectionReportGenerator : ReportGenerator
	{
		public HourlySalesAndLaborBySectionReportGenerator(IReportFacade reportFacade)
			: base(reportFacade)
		{
		}

		public override PrintJob GeneratePrintJob(ReportData reportData)
		{
			// The direct cast throws if the current terminal is of another type, while a null
			// terminal passes and gives a null print job.
			var registerTerminal = (Clients.RegisterTerminal)_reportFacade.CurrentTerminal;

			if (registerTerminal != null)
			{
				return _reportFacade.CreateSectionSalesAndLabor(registerTerminal.Id,
				                                                registerTerminal.LocalPrinterId,
				                                                (HourlySalesAndLaborBySectionData)reportData);
			}

			return null;
		}

		public override ReportData GenerateReport(ReportCriteriaBase reportCriteria)
		{
			// Shifts are fetched for the whole week containing the business date, bounded by the
			// configured first day of the week; the per-shift filter below narrows them back to
			// the business date.
			var reportingWeekStartDate = _reportFacade.GetWeekStartDate(_reportFacade.BusinessDate,
			                                                            _reportFacade.Options.Accounting.FirstDayOfWeek);

			var reportingWeekEndDate = _reportFacade.GetWeekEndDate(_reportFacade.BusinessDate,
			                                                        _reportFacade.Options.Accounting.FirstDayOfWeek);

			var reportingWeekDateRange = new DateRange(reportingWeekStartDate, reportingWeekEndDate);
			var historicalOrders = _reportFacade.GetHistoricalOrders();
			var data = new HourlySalesAndLaborBySectionData();

			foreach (HistoricalOrder order in historicalOrders)
			{
				int hour = _reportFacade.Options.Location.GetLocalTime(order.ReportedTime).Hour;
				HourlySalesAndLaborSectionDetail laborDetail;
				if (!data.Sections.TryGetValue(order.SectionId, out laborDetail))
				{
					laborDetail = new HourlySalesAndLaborSectionDetail { SectionId = order.SectionId };
					data.Sections.Add(order.SectionId, laborDetail);
				}

				HourlySalesAndLaborDetail hourlyDetail;
				if (!laborDetail.Details.TryGetValue(hour, out hourlyDetail))
				{
					hourlyDetail = new HourlySalesAndLaborDetail { Hour = hour };
					laborDetail.Details.Add(hour, hourlyDetail);
				}

				// Counts and amounts are summed, so every order reported in the same section and
				// hour folds into one row.
				hourlyDetail.OrderCount += order.OrderCount;
				hourlyDetail.People += order.GuestCount;
				hourlyDetail.GrossSales += order.GrossSales;
				hourlyDetail.NetSales += order.NetSales;
				hourlyDetail.Taxes += order.Tax;
			}

			List<int> employeesWithShifts = _reportFacade.GetEmployeesWithShifts(reportingWeekDateRange);

			foreach (int employeeId in employeesWithShifts)
			{
				Shifts shifts = _reportFacade.GetShiftsForEmployee(employeeId, reportingWeekDateRange);

				foreach (var shift in shifts.Values)
				{
					// The week-wide shift query also returns the other days of the week, so those
					// shifts are skipped here, as are deleted shifts.
					if (shift.BusinessDate != _reportFacade.BusinessDate || shift.Deleted)
					{
						continue;
					}

					Job job = _reportFacade.Jobs.GetById(shift.JobId);

					// A shift whose job id isn't found is skipped. Labor is attributed to the job's
					// section, not to any order's section.
					if (job == null || job.ExcludeOnSalesAndLaborReports)
					{
						continue;
					}

					foreach (KeyValuePair<int, MinutesWorked> minutesWorked in shift.MinutesWorkedByHour)
					{
						HourlySalesAndLaborSectionDetail laborDetail;
						if (!data.Sections.TryGetValue(job.SectionId, out laborDetail))
						{
							laborDetail = new HourlySalesAndLaborSectionDetail {SectionId = job.SectionId};
							data.Sections.Add(job.SectionId, laborDetail);
						}

						HourlySalesAndLaborDetail hourlyDetail;
						if (!laborDetail.Details.TryGetValue(minutesWorked.Key, out hourlyDetail))
						{
							hourlyDetail = new HourlySalesAndLaborDetail {Hour = minutesWorked.Key};
							laborDetail.Details.Add(minutesWorked.Key, hourlyDetail);
						}

						foreach (KeyValuePair<decimal, int> minutes in minutesWorked.Value.MinutesByFactor)
						{
							hourlyDetail.LaborMinutes += minutes.Value;
							// Each pay factor's minutes are priced separately; for example, 60
							// minutes at factor 1 and 30 at factor 1.5 add 90 labor minutes and
							// two wage amounts from CalculateGrossWages.
							hourlyDetail.LaborDollars += _reportFacade.CalculateGrossWages(minutes.Value, shift.PayRate,
							                                                               minutes.Key);
						}
					}
				}
			}

			return data;
		}
	}
}
