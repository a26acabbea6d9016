/*
 * A daily window given by a start time and a length in hours. UpgradeRecord uses it as its
 * download window.
 */
using Newtonsoft.Json;

namespace Syrator.UpgradeService.Common.Models
{
    public class TimeRange
    {
        [JsonConverter(typeof(TimeOfDayConverter))]
        public TimeOfDay StartTime { get; set; }
        public double? LengthInHours { get; set; }

        public TimeRange(TimeOfDay startTime, double? lengthInHours)
        {
            // The lifted comparisons are false for null, so a null length passes. Any given length
            // must lie strictly between 0 and 24: 0.5 is accepted, while 0 and 24 both throw.
            // StartTime is not checked.
            if (lengthInHours <= 0 || lengthInHours >= 24)
            {
                throw new System.ArgumentOutOfRangeException("Time range between 0 and 24, non-inclusive.");
            }

            StartTime = startTime;
            LengthInHours = lengthInHours;
        }

        public override bool Equals(object obj)
        {
            var other = obj as TimeRange;

            if (other == null)
            {
                return false;
            }

            // If either side has a null StartTime or LengthInHours, the result is false. Such a
            // range never equals anything, including itself.
            if (other.StartTime == null || other.LengthInHours == null
                || StartTime == null || LengthInHours == null)
            {
                return false;
            }

            // Lengths are compared as exact double values.
            return StartTime.Equals(other.StartTime) && LengthInHours == other.LengthInHours;
        }
    }
}
