/*
 * Checks whether a charity may be applied to an order at a given moment. Validate is the entry
 * point: it checks the charity, then the order, then runs the date, time and day tests in that
 * order. Each test passes at once when its Enforce flag is off. The first failing check throws,
 * and the day check's message lists the days the charity allows.
 */
using Pos.State.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Pos.State
{
    public static class CharityHelper
    {
        /// <summary>
        /// Compares only the calendar dates, inclusive at both ends, so an EndDate of the 5th
        /// accepts any time on the 5th.
        /// </summary>
        public static bool IsDateValid(Charity charity, DateTime date)
        {
            if (!charity.EnforceDateRange)
                return true;

            if (date.Date < charity.StartDate.Date || date.Date > charity.EndDate.Date)
                return false;

            return true;
        }

        public static bool IsDayValid(Charity charity, DateTime date)
        {
            if (!charity.EnforceDays)
                return true;

            // The switch covers all seven DayOfWeek values, so the false default only stands when
            // that day's flag is off.
            bool valid = false;
            switch (date.DayOfWeek)
            {
                case DayOfWeek.Sunday:
                    valid = charity.Sunday;
                    break;
                case DayOfWeek.Monday:
                    valid = charity.Monday;
                    break;
                case DayOfWeek.Tuesday:
                    valid = charity.Tuesday;
                    break;
                case DayOfWeek.Wednesday:
                    valid = charity.Wednesday;
                    break;
                case DayOfWeek.Thursday:
                    valid = charity.Thursday;
                    break;
                case DayOfWeek.Friday:
                    valid = charity.Friday;
                    break;
                case DayOfWeek.Saturday:
                    valid = charity.Saturday;
                    break;
            }
            return valid;
        }

        /// <summary>
        /// The range is inclusive and does not wrap past midnight: if StartTime is later than
        /// EndTime, no time of day passes.
        /// </summary>
        public static bool IsTimeValid(Charity charity, DateTime time)
        {
            if (!charity.EnforceTimeRange)
                return true;

            if (time.TimeOfDay < charity.StartTime.TimeOfDay || time.TimeOfDay > charity.EndTime.TimeOfDay)
                return false;

            return true;
        }

        /// <summary>
        /// The checks run in a fixed order and the first failure throws, so an inactive charity is
        /// reported before a closed or empty order, and a date failure is reported before time or
        /// day.
        /// </summary>
        public static void Validate(DateTime charityTime, Charity charity, Order order)
        {
            if (charity is null)
                throw new InvalidCharityException();

            if (charity.IsActive == false)
                throw new InactiveCharityException();

            if (order.Closed)
                throw new OrderClosedException();
            
            if (order.Entries.Count == 0)
                throw new OrderEmptyException();

            if (!IsDateValid(charity, charityTime))
                throw new CharityException($"Charity valid between {charity.StartDate.ToShortDateString()} and {charity.EndDate.ToShortDateString()}.");
            
            if (!IsTimeValid(charity, charityTime))
                throw new CharityException($"Charity valid between {charity.StartTime.ToShortTimeString()} and {charity.EndTime.ToShortTimeString()}.");
            
            if (!IsDayValid(charity, charityTime))
            {
                List<string> days = new List<string>();
                if (charity.Sunday) days.Add("Sunday");
                if (charity.Monday) days.Add("Monday");
                if (charity.Tuesday) days.Add("Tuesday");
                if (charity.Wednesday) days.Add("Wednesday");
                if (charity.Thursday) days.Add("Thursday");
                if (charity.Friday) days.Add("Friday");
                if (charity.Saturday) days.Add("Saturday");

                // With EnforceDays on and no day flag set, IsDayValid fails for every date, so
                // this case is reported as a configuration error rather than as a list.
                if (days.Count == 0)
                    throw new CharityException("Charity is misconfigured. It is not valid on any day.");
                if (days.Count == 1)
                    throw new CharityException($"Charity is only valid on {days[0]}.");
                if (days.Count == 2)
                    throw new CharityException($"Charity is only valid on {days[0]} and {days[1]}.");

                // Joins three or more days with commas and puts " and " before the last, e.g.
                // Monday, Wednesday, Friday gives "Monday, Wednesday and Friday".
                var message = new StringBuilder();
                for (int i = 0; i < days.Count; i++)
                {
                    if (i == 0)
                    {
                        message.Append(days[0]);
                        continue;
                    }
                    if (i == days.Count - 1)
                    {
                        message.Append(" and ");
                        message.Append(days[i]);
                        continue;
                    }
                    message.Append(", ");
                    message.Append(days[i]);
                }

                throw new CharityException($"Charity is valid on {message.ToString()}.");
            }
        }
    }
}
