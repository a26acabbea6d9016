/*
 * A time of day without a date, built either by parsing text or from three checked parts, and
 * printed as zero-padded "HH:mm:ss". Equality compares hours, minutes and seconds.
 */
using System;

namespace Syrator.UpgradeService.Common.Models
{
    public class TimeOfDay
    {
        public uint Hours { get; set; }
        public uint Minutes { get; set; }
        public uint Seconds { get; set; }

        /// <summary>
        /// Parsing uses DateTime.TryParse with the current culture and discards the date part.
        /// Example: "14:05:09" gives 14, 5 and 9. Text that does not parse throws
        /// ArgumentException.
        /// </summary>
        public TimeOfDay(string s)
        {
            if (!DateTime.TryParse(s, out var dateTime))
            {
                throw new ArgumentException("Argument is an invalid time.");
            }

            Hours = (uint)dateTime.Hour;
            Minutes = (uint)dateTime.Minute;
            Seconds = (uint)dateTime.Second;
        }

        /// <summary>
        /// Negative values cannot occur because the parts are uint, so only the upper bounds need
        /// checking; 24, 60 or 60 and above are rejected.
        /// </summary>
        public TimeOfDay(uint hours, uint minutes, uint seconds)
        {
            if (hours >= 24)
            {
                throw new System.ArgumentOutOfRangeException("Hours must be between 0 and 23, inclusive.");
            }

            if (minutes >= 60)
            {
                throw new System.ArgumentOutOfRangeException("Minutes must be between 0 and 59, inclusive.");
            }

            if (seconds >= 60)
            {
                throw new System.ArgumentOutOfRangeException("Seconds must be between 0 and 59, inclusive.");
            }

            Hours = hours;
            Minutes = minutes;
            Seconds = seconds;
        }

        public override string ToString()
        {
            // Example: 9, 5 and 0 give "09:05:00".
            return Hours.ToString("D2") + ":" + Minutes.ToString("D2") + ":" + Seconds.ToString("D2");
        }

        public override bool Equals(object obj)
        {
            // A null or non-TimeOfDay argument makes Equals return false.
            var other = obj as TimeOfDay;

            if (other == null)
            {
                return false;
            }

            return Hours == other.Hours
                && Minutes == other.Minutes
                && Seconds == other.Seconds;
        }
    }
}
