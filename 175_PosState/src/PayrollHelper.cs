using System;

using System.Collections.Generic;
using System.Linq;

using SyratorDateTimeHelper = Syrator.DateTimeHelper;
using PosLaborCalculator = Pos.Labor.LaborCalculator;

using Syrator.Foundation;
using Pos.State.Labor;


namespace Pos.State
{
	/// <summary>
	/// Splits shift paid minutes by business date, week and local hour, and moves minutes beyond
	/// the overtime rules from factor 1.0 to each rule's factor.
	/// </summary>
	public static class PayrollHelper
	{
		#region calculate

		public class DayWorked
		{
			public DateTime BusinessDate { get; set; }
			public Shifts Shifts { get; set; }
			public MinutesWorked MinutesWorked { get; set; }

			public DayWorked()
			{
				this.MinutesWorked = new MinutesWorked();
				this.Shifts = new Shifts();
			}

			public int GetMinutesWorked()
			{
				return LaborCalculator.CalculatePaidMinutes(this.Shifts.Values);
			}
		}

		public class DaysWorked : Dictionary<DateTime, DayWorked>
		{
			public DaysWorked()
				: base()
			{

			}
		}

		public class WeekWorked
		{
			public DateTime WeekStartDate { get; set; }
			public DaysWorked DaysWorked { get; set; }

			public WeekWorked()
			{
				this.DaysWorked = new DaysWorked();
			}
		}

		public class WeeksWorked : Dictionary<DateTime, WeekWorked>
		{
			public WeeksWorked()
				: base()
			{

			}
		}

		private static PosLaborCalculator LaborCalculator { get; } = PosLaborCalculator.Default;

		public static Dictionary<DateTime, MinutesWorked> GetMinutesWorkedByDate(Options options, Shifts shifts)
		{
			var minutesWorkedByDate = new Dictionary<DateTime, MinutesWorked>();

			// Calculates the number of minutes worked for each day, this handles shifts that span more than one day.
			// Breaks that cross over midnight are also taking into account.
			foreach (var shift in shifts.Values)
			{
				// set times to local time
				var startTime = options.Location.GetLocalTime(LaborCalculator.CalculateStartTime(shift.StartTime));
				var endTime = options.Location.GetLocalTime(LaborCalculator.CalculateEndTime(shift.EndTime));

				var startBusinessDate = startTime.Date;
				// The split point is local midnight after the start date, so a shift from 22:00 to
				// 02:00 gives 120 minutes to each date.
				var endBusinessDate = startBusinessDate.AddDays(1);

				if (startTime.Date != endTime.Date)
				{
					var endBusDateMinutes = LaborCalculator.CalculateTotalMinutes(startTime, endBusinessDate);
					var startBusDateMinutes = LaborCalculator.CalculateTotalMinutes(endBusinessDate, endTime);
					var startBusDateUnpaidBreakMinutes = 0;
					var endBusDateUnpaidBreakMinutes = 0;

					// Only unpaid breaks lower the worked minutes; paid breaks stay in the totals.
					foreach (var shiftBreak in shift.Breaks)
					{
						if (shiftBreak.Paid == false)
						{
							var endBreakDateTime = shiftBreak.EndTime;
							var startBreakDateTime = shiftBreak.StartTime;
							if (startBreakDateTime.Date == endBreakDateTime.Date)
							{
								var breakMinutes = LaborCalculator.CalculateTotalMinutes(shiftBreak);
								if (startBreakDateTime.Date == startTime.Date)
								{
									startBusDateUnpaidBreakMinutes += breakMinutes;
								}
								else
								{
									endBusDateUnpaidBreakMinutes += breakMinutes;
								}
							}
							else
							{
								// A break that crosses midnight is split at endBusinessDate, like
								// the shift itself.
								startBusDateUnpaidBreakMinutes += LaborCalculator.CalculateTotalMinutes(startBreakDateTime, endBusinessDate);
								endBusDateUnpaidBreakMinutes += LaborCalculator.CalculateTotalMinutes(endBusinessDate, endBreakDateTime);
							}
						}
					}

					AddMinutesToDate(startBusinessDate, endBusDateMinutes - startBusDateUnpaidBreakMinutes, minutesWorkedByDate);
					AddMinutesToDate(endBusinessDate, startBusDateMinutes - endBusDateUnpaidBreakMinutes, minutesWorkedByDate);
				}
				else
				{
					var totalMinutes = LaborCalculator.CalculateTotalMinutes(startTime, endTime);
					foreach (var shiftBreak in shift.Breaks)
					{
						if (shiftBreak.Paid == false)
						{
							totalMinutes -= LaborCalculator.CalculateTotalMinutes(shiftBreak);
						}
					}
					AddMinutesToDate(startBusinessDate, totalMinutes, minutesWorkedByDate);
				}
			}

			return minutesWorkedByDate;
		}

		public static void AddMinutesToDate(DateTime date, int minutes, Dictionary<DateTime, MinutesWorked> minutesByDate)
		{
			if (minutesByDate.ContainsKey(date) == false)
			{
				minutesByDate.Add(date, new MinutesWorked());
			}
			minutesByDate[date].Total += minutes;
		}

		public static void AddMinutesByFactor(MinutesWorked minutesWorked, decimal factor, int minutes)
		{
			if (minutesWorked.MinutesByFactor.ContainsKey(factor) == false)
			{
				minutesWorked.MinutesByFactor.Add(factor, 0);
			}
			minutesWorked.MinutesByFactor[factor] += minutes;
		}

		public static void AllocateLabor(Options options, Shifts shifts)
		{
			AllocateLabor(options.ToLaborAllocationOptions(), shifts);
		}

		public static void AllocateLabor(ILaborAllocationOptions options, IReadOnlyDictionary<Guid, Shift> shifts)
		{
			/*
				Initialize:
					- Break work up into work days, with business date being group for work days.
					- Break work up into work weeks, weeks start on the accounting first day of the week
					- All paid minutes start at factor 1.0
			*/

			// LD-1241 Display Minutes worked for each Shift
			foreach (var shiftWorked in shifts.Values)
			{
				// Clearing first keeps repeated calls from adding factor minutes on top of an
				// earlier allocation.
				shiftWorked.MinutesWorked.MinutesByFactor.Clear();
				shiftWorked.MinutesWorkedByHour.Clear();
			}

			var weeksWorked = new WeeksWorked();
			foreach (var shift in shifts.Values)
			{
				DateTime weekStartDate = SyratorDateTimeHelper.GetWeekStartDate(shift.BusinessDate, options.AccountingFirstDayOfWeek);

				WeekWorked week;
				if (weeksWorked.TryGetValue(weekStartDate, out week) == false)
				{
					week = new WeekWorked() { WeekStartDate = weekStartDate };
					weeksWorked.Add(weekStartDate, week);
				}

				DayWorked day;
				if (week.DaysWorked.TryGetValue(shift.BusinessDate, out day) == false)
				{
					day = new DayWorked() { BusinessDate = shift.BusinessDate };
					week.DaysWorked.Add(shift.BusinessDate, day);
				}

				var paidMinutes = LaborCalculator.CalculatePaidMinutes(shift);
				shift.MinutesWorked.Total = paidMinutes;

				// Every shift and day starts with all paid minutes at factor 1.0, so
				// MinutesByFactor[1.0m] exists for every day before the rule loops index it
				// directly.
				AddMinutesByFactor(shift.MinutesWorked, 1.0m, shift.MinutesWorked.Total);

				day.Shifts.Add(shift);
				day.MinutesWorked.Total += paidMinutes;

				AddMinutesByFactor(day.MinutesWorked, 1.0m, shift.MinutesWorked.Total);
			}

			// calculate factor rule for shifts with more paid minutes than the rule allows
			foreach (OvertimeRule rule in options.OvertimeRules.Where(i => (i.Type == OvertimeRuleType.ShiftHours)).OrderByDescending((i) => i.Factor))
			{
				foreach (var shift in shifts.Where((i) => (i.Value.Deleted == false)))
				{
					// The day is found by business date across all weeks; shifts whose date has no
					// day are skipped.
					var dayWorked = weeksWorked.SelectMany((i) => i.Value.DaysWorked).FirstOrDefault((i) => i.Value.BusinessDate == shift.Value.BusinessDate).Value;
					if (dayWorked != null)
					{
						var minutesWorked = dayWorked.MinutesWorked;

						var paidMinutesWorked = LaborCalculator.CalculatePaidMinutes(shift.Value);
						if (paidMinutesWorked > rule.Minutes)
						{
							var excessMinutes = paidMinutesWorked - rule.Minutes;

							// Only the excess moves: 600 paid minutes against a 480 minute rule
							// moves 120 minutes from 1.0 to the rule's factor.
							AddMinutesByFactor(minutesWorked, 1.0m, -excessMinutes);
							AddMinutesByFactor(minutesWorked, rule.Factor, excessMinutes);
						}
					}
				}
			}

			// calculate factor rule for days worked longer than the rule's hours
			foreach (OvertimeRule rule in options.OvertimeRules.Where(r => (r.Type == OvertimeRuleType.WeekHours)).OrderByDescending((r) => r.Factor))
			{
				foreach (var week in weeksWorked.Values.OrderBy((w) => w.WeekStartDate))
				{
					foreach (var day in week.DaysWorked.Values.OrderBy((d) => d.BusinessDate))
					{
						var minutesWorked = day.MinutesWorked;

						// The check uses the day's Total, but the amount moved is measured against
						// what is still at 1.0. With 600 minutes at 1.0 and an 8 hour rule, 120
						// minutes move.
						if (minutesWorked.Total > (rule.Hours * 60))
						{
							var extraMinutes = Math.Max(0, minutesWorked.MinutesByFactor[1.0m] - (rule.Hours * 60));

							AddMinutesByFactor(minutesWorked, 1.0m, -1 * extraMinutes);
							AddMinutesByFactor(minutesWorked, rule.Factor, extraMinutes);
						}
					}
				}
			}

			// calculate factor rule for worked X days in a row
			foreach (var week in weeksWorked.Values.OrderBy((w) => w.WeekStartDate))
			{
				// The counter is the 1-based position of the day among the worked days of this
				// week in date order. A day off between two worked days does not reset it, and it
				// restarts each week.
				int i = 0;
				foreach (var day in week.DaysWorked.Values.OrderBy((d) => d.BusinessDate))
				{
					i++;

					// calculate factor rule for worked more than X day in a row
					foreach (OvertimeRule rule in options.OvertimeRules.Where(r => r.Type == OvertimeRuleType.DayInWeek).OrderByDescending((r) => r.Factor))
					{
						// Each consecutive rule applies only on the day whose position equals
						// rule.Day.
						if (rule.Day == i)
						{
							var minutesWorked = day.MinutesWorked;

							if (minutesWorked.Total > (rule.Hours * 60))
							{
								var extraMinutes = Math.Max(0, minutesWorked.MinutesByFactor[1.0m] - (rule.Hours * 60));

								AddMinutesByFactor(minutesWorked, 1.0m, -1 * extraMinutes);
								AddMinutesByFactor(minutesWorked, rule.Factor, extraMinutes);
							}
						}
					}
				}
			}

			// calculate factor rule for worked more than X hours in a week, taking the excess from the last days first
			foreach (OvertimeRule rule in options.OvertimeRules.Where(r => (r.Type == OvertimeRuleType.DayHours)).OrderByDescending((r) => r.Factor))
			{
				foreach (var week in weeksWorked.Values.OrderBy((w) => w.WeekStartDate))
				{
					int totalWeekMinutes = 0;
					foreach (var day in week.DaysWorked.Values.OrderBy((d) => d.BusinessDate))
					{
						// Only minutes still at 1.0 are summed, so minutes already moved by the
						// per-shift, per-day or consecutive rules are not moved again.
						totalWeekMinutes += day.MinutesWorked.MinutesByFactor[1.0m];
					}

					if (totalWeekMinutes > (rule.Hours * 60))
					{
						// With a 40 hour rule and 2500 minutes at 1.0 in the week, the excess is
						// 100 minutes.
						var excessMinutes = totalWeekMinutes - (rule.Hours * 60);

						// The excess is taken from the latest day first and then works back toward
						// the start of the week.
						foreach (var day in week.DaysWorked.Values.OrderByDescending((d) => d.BusinessDate))
						{
							if (excessMinutes > 0)
							{
								// The cap is the day's minutes at 1.0, so a day never goes below
								// zero and the rest of the excess carries to the earlier day.
								var minutesFromDay = (excessMinutes < day.MinutesWorked.MinutesByFactor[1.0m]) ? excessMinutes : day.MinutesWorked.MinutesByFactor[1.0m];

								AddMinutesByFactor(day.MinutesWorked, 1.0m, -1 * minutesFromDay);
								AddMinutesByFactor(day.MinutesWorked, rule.Factor, minutesFromDay);

								excessMinutes -= minutesFromDay;
							}
						}
					}
				}
			}

			// distribute the minutes worked by factor for each day onto its shifts, latest shift first
			foreach (var week in weeksWorked.Values.OrderBy((w) => w.WeekStartDate))
			{
				foreach (var day in week.DaysWorked.Values.OrderByDescending((d) => d.BusinessDate))
				{
					// This copy lets the counts for one day be used up without changing the day's
					// own totals.
					Dictionary<decimal, int> remainingMinutesByFactor = new Dictionary<decimal, int>();

					foreach (var factor in day.MinutesWorked.MinutesByFactor)
					{
						remainingMinutesByFactor[factor.Key] = factor.Value;
					}

					foreach (var factor in remainingMinutesByFactor.OrderByDescending((d) => d.Key))
					{
						// Factor 1.0 is not handed out directly. Each shift keeps at 1.0 whatever
						// is left after the higher factors move out.
						if (factor.Key == 1.0m)
						{
							continue;
						}

						int remainingMinutes = factor.Value;

						// The latest shift of the day takes the overtime minutes first, and each
						// shift gives up no more than it still has at 1.0.
						foreach (var shift in day.Shifts.Values.OrderByDescending((s) => s.StartTime))
						{
							var mbf = shift.MinutesWorked.MinutesByFactor[1.0m];
							if (mbf != 0)
							{
								var adjustmentMinutes = Math.Min(remainingMinutes, mbf);
								if (adjustmentMinutes > 0)
								{
									mbf -= adjustmentMinutes;
									remainingMinutes -= adjustmentMinutes;

									if (shift.MinutesWorked.MinutesByFactor.ContainsKey(factor.Key) == false)
									{
										shift.MinutesWorked.MinutesByFactor[factor.Key] = 0;
									}

									shift.MinutesWorked.MinutesByFactor[factor.Key] += adjustmentMinutes;
									shift.MinutesWorked.MinutesByFactor[1.0m] -= adjustmentMinutes;
								}
							}
						}
					}
				}
			}

			// calculate minutes worked by hour for each shift
			foreach (var shift in shifts.Values)
			{
				var paidMinutes = LaborCalculator.CalculatePaidMinutes(shift);

				var startTime = LaborCalculator.CalculateStartTime(shift.StartTime);
				var endTime = LaborCalculator.CalculateEndTime(shift.EndTime);

				// The loop runs in whole minutes on the calculator's start and end times. Each
				// minute is converted to local time separately, so a change in the UTC offset
				// during the shift is placed in the right local hour.
				for (DateTime local = startTime; local < endTime; local = local.AddMinutes(1))
				{
					// don't count unpaid breaks against hourly summaries
					if (shift.Breaks.IsTimePartOfUnpaidBreak(local))
					{
						continue;
					}

					// place hour into time worked for proper hour
					var hour = options.GetLocalTime(local).Hour;

					// Keys are local clock hours 0 to 23. A shift longer than a day puts minutes
					// from the same clock hour into one entry.
					if (shift.MinutesWorkedByHour.ContainsKey(hour) == false)
					{
						shift.MinutesWorkedByHour[hour] = new MinutesWorked();
					}

					shift.MinutesWorkedByHour[hour].Total += 1;
				}

				// This copy counts down the shift's factor minutes as they are placed into hours.
				// The shift's own totals stay unchanged.
				var remainingMinutesByFactor = new Dictionary<decimal, int>();

				foreach (var factor in shift.MinutesWorked.MinutesByFactor)
				{
					remainingMinutesByFactor[factor.Key] = factor.Value;
				}

				// place shift minutes worked by factor into the minutes worked by hour structure
				// order by hours since the shift's local start hour, latest hour first
				var startLocalHour = options.GetLocalTime(startTime).Hour;
				foreach (var hours in shift.MinutesWorkedByHour.OrderByDescending((h) => (h.Key - startLocalHour + 24) % 24))
				{
					// reset all values
					foreach (var factor in remainingMinutesByFactor)
					{
						// Every factor gets a zero entry, so each hour lists all of the shift's
						// factors and the Sum below starts from zero.
						hours.Value.MinutesByFactor[factor.Key] = 0;
					}

					// start with the highest rate first
					foreach (var factor in remainingMinutesByFactor.OrderByDescending((k) => k.Key))
					{
						// This is how many minutes of this hour still have no factor. It keeps an
						// hour from being filled past its Total.
						var minutes = hours.Value.Total - hours.Value.MinutesByFactor.Values.Sum();
						// An hour with 60 minutes, 20 minutes left at factor 1.5 and 100 at 1.0
						// gets 20 at 1.5 and 40 at 1.0.
						var minutesToMove = Math.Min(Math.Min(hours.Value.Total, remainingMinutesByFactor[factor.Key]), minutes);

						if (minutesToMove > 0)
						{
							paidMinutes -= minutesToMove;
							hours.Value.MinutesByFactor[factor.Key] += minutesToMove;
							remainingMinutesByFactor[factor.Key] -= minutesToMove;
						}
					}
				}
			}
		}

		// calculates the minutes worked by factor for each date
		public static Dictionary<DateTime, MinutesWorked> CalculateHours(Options options, Shifts shifts)
		{
			// Dates here come from local start and end times, with shifts split at midnight. The
			// dates can differ from shift.BusinessDate, and the concurrent rule below finds days
			// by BusinessDate.
			var minutesWorkedByDate = GetMinutesWorkedByDate(options, shifts);

			foreach (var minutesWorked in minutesWorkedByDate.Values)
			{
				AddMinutesByFactor(minutesWorked, 1.0m, minutesWorked.Total);
			}

			// Null rules are replaced in the options themselves, so the loops below, and later
			// callers, see an empty list.
			if (options.Labor.Overtime.Rules == null)
			{
				options.Labor.Overtime.Rules = new OvertimeRules();
			}

			// calculate factor rule for shifts with more paid minutes than the rule allows
			foreach (var rule in options.Labor.Overtime.Rules.Where((i) => i.Type == OvertimeRuleType.ShiftHours).OrderByDescending((i) => i.Factor))
			{
				foreach (var shift in shifts.Where((i) => (i.Value.Deleted == false)))
				{
					MinutesWorked minutesWorked;
					if (minutesWorkedByDate.TryGetValue(shift.Value.BusinessDate, out minutesWorked))
					{
						var paidMinutesWorked = LaborCalculator.CalculatePaidMinutes(shift.Value);

						if (paidMinutesWorked > rule.Minutes)
						{
							var excessMinutes = paidMinutesWorked - rule.Minutes;

							AddMinutesByFactor(minutesWorked, 1.0m, -excessMinutes);
							AddMinutesByFactor(minutesWorked, rule.Factor, excessMinutes);
						}
					}
				}
			}

			// calculate factor rule for days worked longer than the rule's hours
			foreach (var rule in options.Labor.Overtime.Rules.Where(r => (r.Type == OvertimeRuleType.WeekHours)).OrderByDescending((r) => r.Factor))
			{
				foreach (var day in minutesWorkedByDate.OrderBy((s) => s.Key))
				{
					var minutesWorked = day.Value;

					if (minutesWorked.Total > (rule.Hours * 60))
					{
						var extraMinutes = Math.Max(0, minutesWorked.MinutesByFactor[1.0m] - (rule.Hours * 60));

						AddMinutesByFactor(minutesWorked, 1.0m, -1 * extraMinutes);
						AddMinutesByFactor(minutesWorked, rule.Factor, extraMinutes);
					}
				}
			}

			// calculate factor rule for worked X days in a row
			var i = 0;
			// Here the counter covers every returned date in order, with no split into weeks.
			foreach (var day in minutesWorkedByDate.OrderBy((s) => s.Key))
			{
				i++;

				// calculate factor rule for worked more than the rule's hours on the rule's consecutive day
				foreach (var rule in options.Labor.Overtime.Rules.Where(r => r.Type == OvertimeRuleType.DayInWeek).OrderByDescending((r) => r.Factor))
				{
					if (rule.Day == i)
					{
						var minutesWorked = day.Value;

						if (minutesWorked.Total > (rule.Hours * 60))
						{
							var extraMinutes = Math.Max(0, minutesWorked.MinutesByFactor[1.0m] - (rule.Hours * 60));

							AddMinutesByFactor(minutesWorked, 1.0m, -1 * extraMinutes);
							AddMinutesByFactor(minutesWorked, rule.Factor, extraMinutes);
						}
					}
				}
			}

			// calculate factor rule for worked more than the rule's hours in total, taking the excess from the last days first
			foreach (var rule in options.Labor.Overtime.Rules.Where(r => (r.Type == OvertimeRuleType.DayHours)).OrderByDescending((r) => r.Factor))
			{
				var totalWeekMinutes = 0;
				foreach (var day in minutesWorkedByDate.OrderBy((s) => s.Key))
				{
					// This sums the minutes still at 1.0 for every returned date as one period,
					// so minutes already moved by the earlier rules are not counted again.
					totalWeekMinutes += day.Value.MinutesByFactor[1.0m];
				}

				if (totalWeekMinutes > (rule.Hours * 60))
				{
					var excessMinutes = totalWeekMinutes - (rule.Hours * 60);
					foreach (var day in minutesWorkedByDate.OrderByDescending((s) => s.Key))
					{
						if (excessMinutes > 0)
						{
							var minutesFromDay = (excessMinutes < day.Value.MinutesByFactor[1.0m]) ? excessMinutes : day.Value.MinutesByFactor[1.0m];

							AddMinutesByFactor(day.Value, 1.0m, -1 * minutesFromDay);
							AddMinutesByFactor(day.Value, rule.Factor, minutesFromDay);

							excessMinutes -= minutesFromDay;
						}
					}
				}
			}
			return minutesWorkedByDate;
		}
		#endregion

		#region employee schedule

		// week containing the date, starting on the given first day of the week
		public static Syrator.Foundation.DateRange GetContainingWeek(DateTime date, DayOfWeek firstDayOfWeek)
		{
			// Both ends come from the same firstDayOfWeek, so the range is one accounting week
			// that contains the date.
			DateTime startWeek = Syrator.DateTimeHelper.GetWeekStartDate(date, firstDayOfWeek);
			DateTime endWeek = Syrator.DateTimeHelper.GetWeekEndDate(date, firstDayOfWeek);

			return new DateRange(startWeek, endWeek);
		}
		#endregion

		#region options

		public static LaborAllocationOptions ToLaborAllocationOptions(this Options options)
			=> new(options);

		public class LaborAllocationOptions : ILaborAllocationOptions
		{
			private static readonly List<OvertimeRule> _emptyRules = new List<OvertimeRule>();

			private readonly Options _options;
			
			public DayOfWeek AccountingFirstDayOfWeek => _options.Accounting.FirstDayOfWeek;
			
			/// <summary>
			/// A null rule list reads as empty, so allocation works with no overtime rules
			/// configured.
			/// </summary>
			public IReadOnlyList<OvertimeRule> OvertimeRules => _options.Labor.Overtime.Rules ?? _emptyRules;
			
			public LaborAllocationOptions(Options options)
			{
				_options = options;
			}
			
			/// <summary>
			/// Converts using the location's local time, as GetMinutesWorkedByDate does.
			/// </summary>
			public DateTime GetLocalTime(DateTime utcTime) => _options.Location.GetLocalTime(utcTime);
		}

		#endregion
	}
}
