using System;
using Syrator;
using Syrator.Foundation;

namespace Pos.Labor
{
    /// <summary>
    /// The pay period that holds a business date, from the location's labor and accounting
    /// options. Start and End are the first and last days of the period.
    /// </summary>
    public static class PayPeriodHelper
    {
        public static DateRange GetPeriod(DateTime businessDate, Options options)
        {
            var date = businessDate.Date;
            switch (options.Labor.PayPeriodType)
            {
                case PayPeriodType.BiWeekly:
                    // Two-week periods counted from the basis date, before it as well as after it.
                    var basis = options.Labor.BiWeeklyFirstWeekBasisDate.Date;
                    var days = (int)(date - basis).TotalDays;
                    var start = basis.AddDays(days - (((days % 14) + 14) % 14));
                    return new DateRange(start, start.AddDays(13));
                case PayPeriodType.Monthly:
                    var first = new DateTime(date.Year, date.Month, 1);
                    return new DateRange(first, first.AddMonths(1).AddDays(-1));
                case PayPeriodType.SemiMonthly:
                    return date.Day <= 15
                        ? new DateRange(new DateTime(date.Year, date.Month, 1), new DateTime(date.Year, date.Month, 15))
                        : new DateRange(new DateTime(date.Year, date.Month, 16), new DateTime(date.Year, date.Month, 1).AddMonths(1).AddDays(-1));
                default:
                    return new DateRange(DateTimeHelper.GetWeekStartDate(date, options.Accounting.FirstDayOfWeek),
                        DateTimeHelper.GetWeekEndDate(date, options.Accounting.FirstDayOfWeek));
            }
        }
    }
}
