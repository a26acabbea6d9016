/*
 * Builds the business date's hourly sales summary, revenue center breakdown and labor for the
 * current register. Each historical party picks a summary row by the local hour of its reported
 * time. Every order in the party adds counts, sales, discounts, promotions, surcharges, voids and
 * a per-destination tally to that row. Each order also picks a sales row by its own local hour,
 * where its revenue items' net sales add up per revenue center. Labor from each employee's shifts
 * is then added to the summary rows by the hour of the worked minutes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;
using Pos.Historical;
using Pos.Reports;
using Pos.State.Labor;

namespace Pos.Register.Reports
{
	/// <summary>
	/// The class we use to generate the Register Hourly Sales Report.
	/// </summary>
	public class RegisterHourlyReportGenerator : ReportGenerator
	{
		public RegisterHourlyReportGenerator(IReportFacade reportFacade)
			: base(reportFacade)
		{
		}

		public override PrintJob GeneratePrintJob(ReportData reportData)
		{
			Clients.RegisterTerminal registerTerminal = (Clients.RegisterTerminal)_reportFacade.CurrentTerminal;

			if (registerTerminal != null)
			{
				return _reportFacade.CreateHourly(registerTerminal.Id,
				                                  registerTerminal.LocalPrinterId,
				                                  (RegisterHourlySalesData)reportData);
			}

			return null;
		}

		public override ReportData GenerateReport(ReportCriteriaBase reportCriteria)
		{
			HistoricalParties parties = _reportFacade.GetHistoricalParties();

			RegisterHourlySalesData data = new RegisterHourlySalesData();

			foreach (HistoricalParty party in parties)
			{
				// Summary rows are keyed by the party's hour, while the revenue center breakdown
				// below is keyed by each order's own hour, so an order reported in a later hour
				// than its party lands in two different hours.
				int hour = _reportFacade.Options.Location.GetLocalTime(party.ReportedTime).Hour;
				EntireDayDetailRecord detailRecord;
				if (!data.Summary.Hours.TryGetValue(hour, out detailRecord))
				{
					detailRecord = new EntireDayDetailRecord { Hour = hour };
					data.Summary.Hours.Add(hour, detailRecord);
				}

				foreach (HistoricalOrder order in party.Orders)
				{
					detailRecord.Guests += order.GuestCount;
					detailRecord.Orders += order.OrderCount;
					detailRecord.GrossSales += order.GrossSales;
					detailRecord.NetSales += order.NetSales;
					// Refund orders reduce the discount, promotion and surcharge totals by their
					// amounts, while guests, orders, gross sales, net sales and voids are added
					// the same way for refunds and sales.
					if (order.IsRefund)
					{
						detailRecord.Discounts -= order.GetValueOfDiscounts();
						detailRecord.Promotions -= order.GetValueOfPromotions();
						detailRecord.Surcharges -= order.Surcharges.Sum(i => i.Amount);
					}
					else
					{
						detailRecord.Discounts += order.GetValueOfDiscounts();
						detailRecord.Promotions += order.GetValueOfPromotions();
						detailRecord.Surcharges += order.Surcharges.Sum(i => i.Amount);
					}

					detailRecord.Voids += order.VoidTotal;

					int localHour = _reportFacade.Options.Location.GetLocalTime(order.ReportedTime).Hour;

					EntireDaySalesRecord salesRecord;
					if (!data.Sales.Hours.TryGetValue(localHour, out salesRecord))
					{
						salesRecord = new EntireDaySalesRecord { Hour = localHour };
						data.Sales.Hours.Add(localHour, salesRecord);
					}

					// A destination entry is created on first use, taking its name from the
					// destination definition. A destination id that isn't found gets an empty name.
					if (!detailRecord.Destinations.ContainsKey(order.DestinationId))
					{
						Destination destination = _reportFacade.Destinations.GetById(order.DestinationId);
						DayPartCountAmount dayPartCountAmount = new DayPartCountAmount { Name = destination?.Name ?? string.Empty };
						detailRecord.Destinations.Add(order.DestinationId, dayPartCountAmount);
					}
					detailRecord.Destinations[order.DestinationId].Count += 1;
					detailRecord.Destinations[order.DestinationId].Amount += order.NetSales;

					// Items flagged NonRevenueItem, and entries that aren't HistoricalItem, add
					// nothing to the revenue center totals.
					foreach (HistoricalItem item in order.Items.OfType<HistoricalItem>().Where(i => !i.NonRevenueItem))
					{
						int revenueCenterId = item.RevenueCenterId;
						EntireDaySalesRecordRevenueCenter itemRecord;
						if (!salesRecord.RevenueCenters.TryGetValue(revenueCenterId, out itemRecord))
						{
							itemRecord = new EntireDaySalesRecordRevenueCenter { NetSales = 0.0m, RevenueCenterId = revenueCenterId };
							salesRecord.RevenueCenters.Add(revenueCenterId, itemRecord);
						}
						itemRecord.NetSales += item.NetSales;
					}
				}
			}

			// Add labor information to the table
			DateRange reportingDateRange = new DateRange(_reportFacade.BusinessDate, _reportFacade.BusinessDate);
			List<int> employeesOnReportingDate = _reportFacade.GetEmployeesWithShifts(reportingDateRange);

			foreach (int employeeId in employeesOnReportingDate)
			{
				DateTime date = reportingDateRange.Start;

				Shifts shifts = _reportFacade.GetShiftsForEmployee(employeeId, reportingDateRange);
				// The date only sets how many passes this loop makes; each pass visits every
				// fetched shift of the employee without filtering by it.
				while (date <= reportingDateRange.End)
				{
					// Add the minutes worked for each hour
					foreach (Shift shift in shifts.Values)
					{
						Job job = _reportFacade.Jobs.GetById(shift.JobId);

						// A shift whose job id isn't found is counted rather than excluded; a deleted
						// shift is not counted.
						if (shift.Deleted || job != null && job.ExcludeOnSalesAndLaborReports)
						{
							continue;
						}

						foreach (KeyValuePair<int, MinutesWorked> minutesWorked in shift.MinutesWorkedByHour)
						{
							EntireDayDetailRecord detailRecord;
							if (!data.Summary.Hours.TryGetValue(minutesWorked.Key, out detailRecord))
							{
								detailRecord = new EntireDayDetailRecord { Hour = minutesWorked.Key };
								data.Summary.Hours.Add(minutesWorked.Key, detailRecord);
							}
							foreach (KeyValuePair<decimal, int> factor in minutesWorked.Value.MinutesByFactor)
							{
								detailRecord.LaborMinutes += factor.Value;
								// Labor adds to the same summary rows as sales and creates a row
								// for an hour that has labor but no parties.
								detailRecord.LaborDollars += _reportFacade.CalculateGrossWages(factor.Value, shift.PayRate, factor.Key);
							}
						}
					}

					date = date.AddDays(1);
				}
			}

			return data;
		}
	}
}
