using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos
{
    public static class LocationHelper
    {
        /// <summary>
        /// Gets the business hours for the specified <paramref name="date"/>.
        /// </summary>
        /// <param name="date">The date for which to retrieve business hours.</param>
        /// <param name="hours">A list of the hours that were found for this date.</param>
        /// <returns>A value indicating whether this location is open (true) or closed (false).</returns>
        public static bool GetBusinessHoursForDate(Settings.ILocationSettings settings, DateTime date, out List<TimeRange> hours)
        {
            hours = new List<TimeRange>();

            ILocationOptions locationOptions = settings.Options.Location;

            // Matching compares only the calendar date, so the time part of the date argument
            // is ignored.
            ExceptionDate exceptionDate = locationOptions.ExceptionDates.FirstOrDefault(i => i.Date.Date == date.Date && i.IsDeleted == false);

            if (exceptionDate != null)
            {
                // No hours for this date.
                if (exceptionDate.IsOpen == false)
                {
                    return false;
                }

                hours.Add(new TimeRange(exceptionDate.OpenTime.TimeOfDay, exceptionDate.CloseTime.TimeOfDay));
                return true;
            }

            // There may be multiple open times for this day of the week.
            // First find all open times for this day of the week, then
            // order the results by the earlier open time.
            foreach (BusinessHourRange businessHour in locationOptions.BusinessHours.Where(i => i.DayOfWeek == date.DayOfWeek).OrderBy(i => i.OpenTime))
            {
                hours.Add(new TimeRange(businessHour.OpenTime.TimeOfDay, businessHour.CloseTime.TimeOfDay));
            }

            // A date with no exception and no weekday hours still returns true with an empty list.
            return true;
        }

        /// <summary>
        /// Gets the close time of the latest open and close time for the specified date, either a special event or for a day of the week.
        /// </summary>
        private static DateTime GetCloseTimeForDate(Settings.ILocationSettings settings, DateTime date)
        {
            // Start with Day.MinValue because this method should return Date.Add() and if a close time doesn't exist then adding Date.Add(null) will return a time that is a day off from what it should be.
            DateTime closeTime = DateTime.MinValue;

            ILocationOptions locationOptions = settings.Options.Location;

            // Attempt to get a close time for the specified date.  If one doesn't exist then get a close time for the day of the week.
            var exceptionDate = locationOptions.ExceptionDates.Where(i => i.Date.Date == date.Date && i.IsDeleted == false).OrderByDescending(i => i.OpenTime).FirstOrDefault();

            if (exceptionDate != null)
            {
                // Make sure the location is open on this date before using the close time.
                if (exceptionDate.IsOpen)
                {
                    closeTime = exceptionDate.CloseTime;
                }
            }
            else
            {
                // First find all open times for this day of the week, then
                // order the results by the later open time.
                var businessHour = locationOptions.BusinessHours.Where(i => i.DayOfWeek == date.DayOfWeek).OrderByDescending(i => i.OpenTime).FirstOrDefault();

                if (businessHour != null)
                {
                    closeTime = businessHour.CloseTime;
                }
            }

            return closeTime;
        }

        /// <summary>
        /// Builds day parts for a date, each ending where the next later one begins and the last
        /// ending at business close.
        /// </summary>
        public static List<DayPart> GetDayPartsForDate(Settings.ILocationSettings settings, DateTime date)
        {
            List<DayPart> dayParts = new List<DayPart>();

            DateTime closeTime = GetCloseTimeForDate(settings, date);

            // Walking from latest start to earliest lets each part take its end from the part
            // processed just before it.
            foreach (DayPart originalDayPart in settings.DayParts.Values.Where(i => !i.IsDeleted).OrderByDescending(i => i.StartTime))
            {
                DayPart dayPart = new DayPart();

                dayPart.EndTime = date.Date.Add(closeTime.TimeOfDay); // Set day part end times to business close times.

                dayPart.Id = originalDayPart.Id;
                dayPart.Name = originalDayPart.Name;
                dayPart.StartTime = date.Date.Add(originalDayPart.StartTime.TimeOfDay); // Prepend the date to the day part start time so that the start time includes the date.

                // An end at or before the start means the span crosses midnight; close 02:00 after
                // a 22:00 start ends 02:00 the next day.
                if (dayPart.EndTime <= dayPart.StartTime)
                {
                    dayPart.EndTime = dayPart.EndTime.AddDays(1);
                }

                closeTime = originalDayPart.StartTime;
                // Inserting at the front restores ascending start order in the result.
                dayParts.Insert(0, dayPart);
            }

            return dayParts;
        }

        public static bool IsWithinBusinessHours(Settings.LocationSettings settings, DateTime currentDate)
        {
            List<TimeRange> hours;

            if (!GetBusinessHoursForDate(settings, currentDate, out hours))
            {
                return false;
            }

            var startTime = TimeSpan.MaxValue;
            TimeSpan endTime = TimeSpan.MinValue;
            
            // Only the earliest start and latest end are kept, so gaps between ranges count as
            // open.
            hours.ForEach(h =>
            {
                startTime = startTime > h.Start ? h.Start : startTime;
                endTime = endTime < h.End ? h.End : endTime;
            });
            
            // With an empty list the start stays at TimeSpan.MaxValue, so this returns false.
            return currentDate.TimeOfDay >= startTime && currentDate.TimeOfDay <= endTime;
        }
    }
}
