/*
 * Builds the business date's sales and labor per local hour across the whole register and prints
 * them for the current terminal. Orders are folded into hour rows by the local hour of their
 * reported time. The shifts for the business date are grouped by employee and passed through
 * AllocateLabor one employee at a time. Their worked minutes by hour are then priced and added to
 * the same rows. Rows are created on first use, so an hour can hold sales without labor, or labor
 * without sales.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pos.Historical;
using Pos.Reports;
using Pos.State.Labor;

namespace Pos.Register.Reports
{
	/// <summary>
	/// The class we use to generate the Register Hourly Sales and Labor Report.
	/// </summary>
	public class RegisterHourlyLaborReportGenerator : ReportGenerator
	{
		public RegisterHourlyLaborReportGenerator(IReportFacade reportFacade)
			: base(reportFacade)
		{
		}

		public override PrintJob GeneratePrintJob(ReportData reportData)
		{
			Clients.RegisterTerminal registerTerminal = (Clients.RegisterTerminal)_reportFacade.CurrentTerminal;

			if (registerTerminal != null)
			{
				return _reportFacade.CreateHourlySalesAndLabor(registerTerminal.Id,
				                                               registerTerminal.LocalPrinterId,
				                                               (HourlySalesAndLaborData)reportData);
			}

			return null;
		}

		public override ReportData GenerateReport(ReportCriteriaBase reportCriteria)
		{
			HourlySalesAndLaborData data = new HourlySalesAndLaborData();

			var historicalOrders = _reportFacade.GetHistoricalOrders();
			foreach (HistoricalOrder order in historicalOrders)
			{
				int hour = _reportFacade.Options.Location.GetLocalTime(order.ReportedTime).Hour;
				HourlySalesAndLaborDetail laborDetail;
				if (!data.Details.TryGetValue(hour, out laborDetail))
				{
					laborDetail = new HourlySalesAndLaborDetail { Hour = hour };
					data.Details.TryAdd(hour, laborDetail);
				}

				laborDetail.OrderCount += order.OrderCount;
				laborDetail.People += order.GuestCount;
				laborDetail.GrossSales += order.GrossSales;
				laborDetail.NetSales += order.NetSales;
				laborDetail.Taxes += order.Tax;
			}

			// Get employee shifts on the BusinessDate
			var employeesGroupedByShift = _reportFacade.GetShiftsByBusinessDate(_reportFacade.BusinessDate, _reportFacade.BusinessDate).Values.GroupBy(s => s.EmployeeId);

			Shifts singleLabeledShifts = new Shifts();

            foreach (var shiftGroup in employeesGroupedByShift)
			{
				// Convert to our class for labor allocation
				Shifts singleEmployeeShifts = new Shifts();
				foreach (Shift shift in shiftGroup)
				{
					singleEmployeeShifts.Add(shift);
				}
				// Allocation sees one employee's shifts for the day as a set, and the shifts are
				// copied into singleLabeledShifts only afterwards, so the hourly pass below reads
				// them as AllocateLabor left them.
				_reportFacade.AllocateLabor(_reportFacade.Options, singleEmployeeShifts);

                foreach (KeyValuePair<Guid, Shift> shift in singleEmployeeShifts)
                {
                    singleLabeledShifts.Add(shift.Value);
                }
            }

			// Add the minutes worked for each hour
			foreach (Shift shift in singleLabeledShifts.Values)
			{
				// Shifts whose own business date differs from the report's are skipped, even
				// though the query was bounded by that date.
				if (shift.BusinessDate != _reportFacade.BusinessDate)
				{
					continue;
				}

				Job job = _reportFacade.Jobs.GetById(shift.JobId);

				// A shift whose job id isn't found is still counted; only a found job flagged
				// ExcludeOnSalesAndLaborReports drops the shift.
				if (job != null && job.ExcludeOnSalesAndLaborReports)
				{
					continue;
				}

				foreach (KeyValuePair<int, MinutesWorked> minutesWorked in shift.MinutesWorkedByHour)
				{
					HourlySalesAndLaborDetail laborDetail;
					if (!data.Details.TryGetValue(minutesWorked.Key, out laborDetail))
					{
						laborDetail = new HourlySalesAndLaborDetail { Hour = minutesWorked.Key };
						data.Details.TryAdd(minutesWorked.Key, laborDetail);
					}

					foreach (KeyValuePair<decimal, int> factor in minutesWorked.Value.MinutesByFactor)
					{
						laborDetail.LaborMinutes += factor.Value;
						// For example, 45 minutes at factor 1 add 45 labor minutes plus the wages
						// that CalculateGrossWages returns for 45 minutes at the shift's pay rate
						// and that factor.
						laborDetail.LaborDollars += _reportFacade.CalculateGrossWages(factor.Value, shift.PayRate, factor.Key);
					}
				}
			}

			return data;
		}

		
	}
}
