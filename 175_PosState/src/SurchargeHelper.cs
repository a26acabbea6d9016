/*
 * Decides whether a surcharge applies at a given moment and terminal. Each check returns true when
 * its enforcement flag is off; otherwise it tests the date range, the weekday flags, the
 * time-of-day window or the terminal-type mask. The checks are independent of one another, and
 * ValidateTerminalType turns a failed terminal check into a PromotionException naming the
 * surcharge and terminal type.
 */
using System;

using Pos.Clients;
using Pos.Exceptions;

namespace Pos.State
{
    public static class SurchargeHelper
    {
        public static bool IsDateValid(Surcharge surcharge, DateTime date)
        {
            if (!surcharge.EnforceDateRanges)
                return true;
            // Only the date parts are compared and both ends are inclusive: with a range of the
            // 1st to the 3rd, 23:00 on the 3rd is still valid.
            if (date.Date < surcharge.StartDate.Date || date.Date > surcharge.EndDate.Date)
                return false;
            return true;
        }

        public static bool IsDayValid(Surcharge surcharge, DateTime date)
        {
            if (!surcharge.EnforceDays)
                return true;
            // Starts false; each of the seven weekdays maps to its own flag.
            bool isValid = false;
            switch (date.DayOfWeek)
            {
                case DayOfWeek.Sunday:
                    isValid = surcharge.Sunday;
                    break;
                case DayOfWeek.Monday:
                    isValid = surcharge.Monday;
                    break;
                case DayOfWeek.Tuesday:
                    isValid = surcharge.Tuesday;
                    break;
                case DayOfWeek.Wednesday:
                    isValid = surcharge.Wednesday;
                    break;
                case DayOfWeek.Thursday:
                    isValid = surcharge.Thursday;
                    break;
                case DayOfWeek.Friday:
                    isValid = surcharge.Friday;
                    break;
                case DayOfWeek.Saturday:
                    isValid = surcharge.Saturday;
                    break;
            }
            return isValid;
        }

        public static bool IsTimeValid(Surcharge surcharge, DateTime time)
        {
            if (!surcharge.EnforceTimeRanges)
                return true;
            // Tested as one span within a day, start to end inclusive: 11:00–14:00 accepts 14:00
            // but not 14:00:01.
            if (time.TimeOfDay < surcharge.StartTime.TimeOfDay || time.TimeOfDay > surcharge.EndTime.TimeOfDay)
                return false;
            return true;
        }

        public static void ValidateTerminalType(Surcharge surcharge, TerminalType terminalType)
        {
            if (!SurchargeHelper.IsValidTerminalType(surcharge, terminalType))
                throw new PromotionException(string.Format("The {0} surcharge cannot be applied on {1}.", surcharge.Name, Clients.TerminalHelper.GetTypeName(terminalType)));
        }

        public static bool IsValidTerminalType(Surcharge surcharge, TerminalType terminalType)
        {
            if (!surcharge.LimitTerminals)
                return true;
            // A terminal type with no matching flag (None) is rejected outright.
            ValidTerminalType typeAsValidTerminal = Clients.TerminalHelper.GetValidType(terminalType);
            if (typeAsValidTerminal == ValidTerminalType.None)
                return false;
            // Every bit of the mapped flag must be set in the surcharge's allowed mask.
            return (surcharge.ValidTerminalTypes & typeAsValidTerminal) == typeAsValidTerminal;
        }
    }
}
