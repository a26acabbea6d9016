using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Labor
{
    /// <summary>
    /// Calculator for performing labor related calculation.
    /// </summary>
    [Serializable]
    public class LaborCalculator
    {
        #region Constants and Fields

        #region Constants

        /// <summary>
        /// Format string for every trace warning below; the single placeholder takes the specific
        /// failure text.
        /// </summary>
        private const string LaborCalculatorAssertion = "Labor Calculator assertion failure. {0}";
        /// <summary>
        /// Away-from-zero rounding means a half cent or half minute always rounds up for positive
        /// amounts, e.g. 2.125 becomes 2.13 rather than banker's 2.12.
        /// </summary>
        private const MidpointRounding MidpointRoundingMode = MidpointRounding.AwayFromZero;
        private const int Precision = 2;
        #endregion

        #region Static Fields

        #region CAPS LOCK

        /// <summary>
        /// Decimal, not int, so that minutes divided by this keeps its fraction instead of
        /// truncating.
        /// </summary>
        private const decimal MinutesPerHour = 60M;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the default.
        /// </summary>
        public static LaborCalculator Default { get; } = new LaborCalculator();

        #endregion

        /// <summary>
        /// Represents this timespan as a integer representation of minutes.
        /// </summary>
        /// <param name="value">Timespan to be converted.</param>
        /// <returns>Integer representation of minutes.</returns>
        private int CalculateTotalMinutes(TimeSpan value)
        {
            // Only warns when the span has seconds or milliseconds; the cast below still truncates
            // toward zero, so 90.9 minutes yields 90.
            AssertValueIsInteger(value.TotalMinutes);
            return (int)value.TotalMinutes;
        }
        #endregion
        #endregion

        #region Methods

        #region Static Methods

        #endregion

        #region Instance Methods

        #region CAPS LOCK

        #endregion

        #region Private methods
        /// <summary>
        /// Assert the specified DateTime value is equal or less than the required precision.
        /// </summary>
        /// <param name="value">DateTime value in question.</param>
        private void AssertValueHasNoSeconds(DateTime value)
        {
            // Trace-only check: a value with seconds is logged and then still used, never
            // rejected.
            if (value.Millisecond == 0 && value.Second == 0)
            {
                return;
            }

            System.Diagnostics.Trace.TraceWarning(LaborCalculatorAssertion, "DateTime value has milliseconds");
        }

        /// <summary>
        /// Assert the specified TimeSpan value is equal or less than the required precision.
        /// </summary>
        /// <param name="value">TimeSpan value in question.</param>
        private void AssertValueHasNoSeconds(TimeSpan value)
        {
            if (value.Milliseconds == 0 && value.Seconds == 0)
            {
                return;
            }

            System.Diagnostics.Trace.TraceWarning(LaborCalculatorAssertion, "TimeSpan value has milliseconds");
        }

        /// <summary>
        /// Assert the specified decimal value is equal or less than the required precision.
        /// </summary>
        /// <param name="value">Decimal value in question.</param>
        /// <param name="precision">Value precision.</param>
        private void AssertValueHasPrecision(decimal value, int precision)
        {
            // Builds ten to the power of precision, e.g. 100 for 2, so floor(value*100)/100 strips
            // digits beyond the second place.
            decimal one = (decimal)Math.Pow(10, precision);
            if ((value - ((Math.Floor(value * one)) / one)) == 0M)
            {
                return;
            }

            System.Diagnostics.Trace.TraceWarning(LaborCalculatorAssertion, "Decimal value doesn't have precision.");
        }

        /// <summary>
        /// Assert that the specified value is integer.
        /// </summary>
        /// <param name="value">Value in question.</param>
        private void AssertValueIsInteger(double value)
        {
            // Callers pass TotalMinutes, which is fractional when the span is not whole minutes.
            if (Math.Floor(value) == value)
            {
                return;
            }

            System.Diagnostics.Trace.TraceWarning(LaborCalculatorAssertion, "Value should be integer.");
        }

        /// <summary>
        /// Assert that the specified DateTimeKinds values are equal.
        /// </summary>
        /// <param name="value1">First value to compare.</param>
        /// <param name="value2">Second value to compare.</param>
        private void AssertValuesAreEqual(DateTimeKind value1, DateTimeKind value2)
        {
            if (value1 == value2)
            {
                return;
            }

            System.Diagnostics.Trace.TraceWarning(LaborCalculatorAssertion, "DateTimeKind doesn't match.");
        }

        #endregion
        #endregion

        /// <summary>
        /// Calculates the end time.
        /// </summary>
        /// <param name="endTime">The end time.</param>
        /// <returns>DateTime</returns>
        public DateTime CalculateEndTime(DateTime endTime)
        {
            DateTime clock = endTime;
            // A default end time means the shift or break is still open, so it is measured up to
            // the current clock.
            if (clock == DateTime.MinValue)
            {
                // Keeps the kind of the supplied value so the subtraction against the start time
                // compares like with like.
                if (clock.Kind == DateTimeKind.Local)
                {
                    clock = DateTime.Now;
                }
                else
                {
                    clock = DateTime.UtcNow;
                }
            }
            // Trimming both ends to the minute keeps every span a whole number of minutes for
            // CalculateTotalMinutes.
            clock = Syrator.DateTimeHelper.TrimSeconds(clock);
            return clock;
        }

        /// <summary>
        /// Calculates the gross wages.
        /// </summary>
        /// <param name="minutesWorked">
        /// Minutes worked.
        /// </param>
        /// <param name="hourlyPayRate">
        /// Hourly pay rate.
        /// </param>
        /// <param name="overtimeMultiplier">
        /// Overtime multiplier.
        /// </param>
        /// <returns>
        /// Gross wages amount.
        /// </returns>
        public decimal CalculateGrossWages(int minutesWorked, decimal hourlyPayRate, decimal overtimeMultiplier = 1M)
        {
            // If owner didn't set the pay rate, don't error.  Instead return gross wages of zero.  This will flow
            // all the way up to the client where a backend verification can be performed and gross wage calculated
            // without dividing by zero.
            if (hourlyPayRate == decimal.Zero || minutesWorked == 0 || overtimeMultiplier == decimal.Zero)
            {
                // Zero for any zero input avoids producing a wage from a missing rate or
                // multiplier; negative inputs still pass through.
                return decimal.Zero;
            }

            // Overtime is applied to minutes, not money: 90 minutes at 1.5 counts as 135 minutes.
            var actualMinutesWorked = (minutesWorked * overtimeMultiplier);
            // Rounds to a whole minute before converting, e.g. 45 minutes at 1.5 is 67.5, becoming
            // 68.
            var actualMinutesWorkedRoundedToNearestMinute = (int)this.Round(actualMinutesWorked, 0);
            // Hours are rounded to two places here, so 68 minutes becomes 1.13 hours and wages use
            // that rounded figure.
            var actualHoursWorked = this.CalculateHours(actualMinutesWorkedRoundedToNearestMinute);
            // Example: 1.13 hours at 12.00 gives 13.56.
            var value = (actualHoursWorked * hourlyPayRate);

            return this.Round(value, LaborCalculator.Precision);
        }

        /// <summary>
        /// Calculates the gross wages without rounding.
        /// </summary>
        /// <param name="minutesWorked">
        /// Minutes worked.
        /// </param>
        /// <param name="hourlyPayRate">
        /// Hourly pay rate.
        /// </param>
        /// <param name="overtimeMultiplier">
        /// Overtime multiplier.
        /// </param>
        /// <returns>
        /// Gross wages amount.
        /// </returns>
        public decimal CalculateGrossWagesNoRounding(int minutesWorked, decimal hourlyPayRate, decimal overtimeMultiplier)
        {
            // If owner didn't set the pay rate, don't error.  Instead return gross wages of zero.  This will flow
            // all the way up to the client where a backend verification can be performed and gross wage calculated
            // without dividing by zero.
            if (hourlyPayRate == decimal.Zero || minutesWorked == 0 || overtimeMultiplier == decimal.Zero)
            {
                return decimal.Zero;
            }

            // No intermediate rounding: 68 minutes at 12.00 gives 13.60, which differs from the
            // rounded method's 13.56.
            return ((((minutesWorked * overtimeMultiplier) / MinutesPerHour) * hourlyPayRate));
        }

        /// <summary>
        /// Calculates the hourly rate.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="hours">The hours.</param>
        /// <returns>DECIMAL</returns>
        public decimal CalculateHourlyRate(decimal value, decimal hours)
        {
            if (value == decimal.Zero)
            {
                return decimal.Zero;
            }

            decimal roundedHours = Round(hours, LaborCalculator.Precision);
            // With zero hours the value itself is returned as the rate instead of dividing by
            // zero.
            decimal rate = (roundedHours == decimal.Zero) ? value : value / roundedHours;
            return Round(rate, LaborCalculator.Precision);
        }

        /// <summary>
        /// Calculates the hourly rate.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="minutes">The minutes.</param>
        /// <returns>DECIMAL</returns>
        public decimal CalculateHourlyRate(decimal value, int minutes)
        {
            if (value == decimal.Zero)
            {
                return decimal.Zero;
            }

            // Hours are already rounded to two places, e.g. 50 minutes becomes 0.83, so 10.00 over
            // 50 minutes yields 12.05.
            decimal hours = this.CalculateHours(minutes);
            return this.CalculateHourlyRate(value, hours);
        }

        /// <summary>
        /// Calculates the hours.
        /// </summary>
        /// <param name="minutes">The minutes.</param>
        /// <returns>DECIMAL</returns>
        public decimal CalculateHours(int minutes)
        {
            if (minutes == 0)
            {
                return 0m;
            }

            var hours = (decimal)minutes / LaborCalculator.MinutesPerHour;
            // Example: 20 minutes is 0.333... hours, returned as 0.33.
            return Round(hours, LaborCalculator.Precision);
        }

        /// <summary>
        /// Calculates the paid hours.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>DECIMAL</returns>
        public decimal CalculatePaidHours(Pos.State.Labor.Shift value)
        {
            if (value == null)
            {
                return 0m;
            }

            int minutes = this.CalculatePaidMinutes(value);
            return this.CalculateHours(minutes);
        }

        /// <summary>
        /// Calculates the paid minutes.
        /// </summary>
        /// <param name="values">The values.</param>
        /// <returns>INT32</returns>
        public int CalculatePaidMinutes(IEnumerable<Pos.State.Labor.Shift> values)
        {
            return values is null
                ? 0
                : values.Sum((Pos.State.Labor.Shift i) => this.CalculatePaidMinutes(i));
        }

        /// <summary>
        /// Calculates the paid minutes.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>System.Int32.</returns>
        public int CalculatePaidMinutes(Pos.State.Labor.Shift value)
        {
            if (value == null)
            {
                return 0;
            }

            var workedMinutes = this.CalculateTotalMinutes(value);
            // Only unpaid breaks reduce paid time; paid breaks stay inside the worked minutes.
            var breakMinutes = value.Breaks.Where((Pos.State.Labor.Break i) => !i.Paid).Sum((Pos.State.Labor.Break i) => this.CalculateTotalMinutes(i));
            // Can go negative if unpaid breaks exceed the shift length; nothing here clamps it.
            return (workedMinutes - breakMinutes);
        }

        /// <summary>
        /// Calculates the start time.
        /// </summary>
        /// <param name="startTime">The start time.</param>
        /// <returns>DateTime</returns>
        public DateTime CalculateStartTime(DateTime startTime)
        {
            return Syrator.DateTimeHelper.TrimSeconds(startTime);
        }

        /// <summary>
        /// Calculates the specific time span.
        /// </summary>
        /// <param name="startTime">The start time.</param>
        /// <param name="endTime">The end time.</param>
        /// <returns>TIMESPAN</returns>
        private TimeSpan CalculateTimeSpan(DateTime startTime, DateTime endTime)
        {
            // Both ends are trimmed to the minute first, so 9:00:59 to 9:30:00 counts 30 minutes.
            return CalculateEndTime(endTime) - CalculateStartTime(startTime);
        }

        /// <summary>
        /// Calculates the total minutes.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>INT32</returns>
        public int CalculateTotalMinutes(Pos.State.Labor.Break value)
        {
            if (value == null)
            {
                return 0;
            }

            TimeSpan span = this.CalculateTimeSpan(value.StartTime, value.EndTime);
            return this.CalculateTotalMinutes(span);
        }

        /// <summary>
        /// Calculates the total minutes.
        /// </summary>
        /// <param name="startTime">The start time.</param>
        /// <param name="endTime">The end time.</param>
        /// <returns>INT32</returns>
        public int CalculateTotalMinutes(DateTime startTime, DateTime endTime)
        {
            TimeSpan result = this.CalculateTimeSpan(startTime, endTime);
            return this.CalculateTotalMinutes(result);
        }

        /// <summary>
        /// Calculates the total minutes.
        /// </summary>
        /// <param name="values">The values.</param>
        /// <returns>INT32</returns>
        public int CalculateTotalMinutes(IEnumerable<Pos.State.Labor.Break> values)
        {
            return values is null
                ? 0
                : values.Sum((Pos.State.Labor.Break i) => this.CalculateTotalMinutes(i));
        }

        /// <summary>
        /// Calculates the total minutes.
        /// </summary>
        /// <param name="values">The values.</param>
        /// <returns>INT32</returns>
        public int CalculateTotalMinutes(IEnumerable<Pos.State.Labor.Shift> values)
        {
            return values is null
                ? 0
                : values.Sum((Pos.State.Labor.Shift i) => this.CalculateTotalMinutes(i));
        }

        /// <summary>
        /// Calculates the total minutes.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>INT32</returns>
        public int CalculateTotalMinutes(Pos.State.Labor.Shift value)
        {
            if (value == null)
            {
                return 0;
            }

            TimeSpan span = this.CalculateTimeSpan(value.StartTime, value.EndTime);
            return this.CalculateTotalMinutes(span);
        }

        /// <summary>
        /// Rounds the specified value.
        /// </summary>
        /// <param name="value">
        /// Value in question.
        /// </param>
        /// <param name="precision">
        /// Precision required.
        /// </param>
        /// <returns>
        /// Rounded value.
        /// </returns>
        private decimal Round(decimal value, int precision = LaborCalculator.Precision)
        {
            // The default of two places matches currency and hour precision used throughout.
            return Math.Round(value, precision, LaborCalculator.MidpointRoundingMode);
        }

        #endregion
    }
}
