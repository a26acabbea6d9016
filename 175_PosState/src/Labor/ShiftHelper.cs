/*
 * Static rules over shifts and breaks: paid shift length, the next break or shift number, the
 * break types a shift's job allows, whether a running break has met its minimum, and validation of
 * a shift's times. Break types come from labor options or location settings and are matched to
 * breaks by TypeId. Validate throws a specific exception when a shift overlaps another of the
 * employee's shifts, ends before it starts, or has a break outside it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.State.Labor
{
    /// <summary>
    /// Defines the <see cref="ShiftHelper" />
    /// </summary>
    public static class ShiftHelper
    {
        #region Methods
        /// <summary>
        /// The CalculateShiftLength
        /// </summary>
        /// <param name="shift">The shift<see cref="Shift"/></param>
        /// <param name="options">The options<see cref="LaborOptions"/></param>
        /// <returns>The <see cref="TimeSpan"/></returns>
        public static TimeSpan CalculateShiftLength(Shift shift, LaborOptions options)
        {
            // Starts from the full clocked span, then removes each ended unpaid break.
            TimeSpan length = shift.EndTime - shift.StartTime;

            foreach (Break shiftBreak in shift.Breaks)
            {
                // do not subtract a break off if it never ended
                if (shiftBreak.EndTime == DateTime.MinValue)
                    continue;

                // First throws if no configured type matches the break's TypeId; paid status comes
                // from the type options, not from the break's own Paid flag.
                ShiftBreakType breakType = options.Breaks.Types.First(i => i.Id == shiftBreak.TypeId);

                if (!breakType.Paid)
                {
                    TimeSpan unpaidBreakTime = shiftBreak.EndTime - shiftBreak.StartTime;

                    length -= unpaidBreakTime;
                }
            }

            // Rounds to whole seconds, e.g. 8h 0m 29.6s becomes 8h 0m 30s.
            return TimeSpan.FromSeconds(Math.Round(length.TotalSeconds));
        }

        /// <summary>
        /// The GetNextBreakNumber
        /// </summary>
        /// <param name="shiftBreaks">The shiftBreaks<see cref="Breaks"/></param>
        /// <returns>The <see cref="byte"/></returns>
        public static byte GetNextBreakNumber(Breaks shiftBreaks)
        {
            // Numbering continues after the highest number in use, not after the count: breaks 1
            // and 3 give 4. The byte cast wraps, so a highest number of 255 yields 0.
            return shiftBreaks.Count == 0 ? (byte)1 : (byte)(shiftBreaks.Max(i => i.Number) + 1);
        }

        public static byte GetNextShiftNumber(Shifts employeeShifts)
        {
            // Same rule for shifts over the dictionary values; deleted shifts still count toward
            // the maximum.
            return employeeShifts.Count == 0 ? (byte)1 : (byte)(employeeShifts.Values.Max(i => i.Number) + 1);
        }

        public static List<ShiftBreakType> GetBreakTypes(Shift shift, Pos.Settings.ILocationSettings settings)
        {
            //  Get Shift Job
            Job shiftJob = settings.Jobs.GetById(shift.JobId);
            // A limiting job gets only the types it lists, in the job's own id order.
            if (shiftJob.LimitShiftBreakTypes)
            {
                //  Only the defined shiftBreakTypes
                if (shiftJob.ShiftBreakTypeIds.Count == 0)
                    return new List<ShiftBreakType>(); // Return an empty list.

                // Indexes the non-deleted types by Id so that deleted ids drop out below;
                // ToDictionary throws if two types share an Id.
                Dictionary<int, ShiftBreakType> breaks = settings.Options.Labor.Breaks.Types
                                                    .Where(i => !i.IsDeleted)
                                                    .ToDictionary(i => i.Id);

                // Ids without a match are removed by the null filter.
                return shiftJob.ShiftBreakTypeIds
                                .Select(i => breaks.GetById(i))
                                .Where(i => i != null)
                                .ToList();
            }

            // A job that does not limit types gets the full configured list, including types
            // marked deleted.
            return settings.Options.Labor.Breaks.Types;
        }

        public static bool HasMetBreakMinimum(Shift shift, Pos.Settings.ILocationSettings settings, out TimeSpan? timeLeft)
        {
            Break currentBreak = shift.CurrentBreak;
            // Precondition: the shift has an open break, because its TypeId is read directly. An
            // unknown type, or one that does not enforce a minimum, counts as met.
            ShiftBreakType breakType = settings.Options.Labor.Breaks.Types.FirstOrDefault(i => i.Id == currentBreak.TypeId);
            if (breakType == null || !breakType.EnforceMinimum)
            {
                timeLeft = null;
                return true;
            }

            // Elapsed time is measured against DateTime.UtcNow, so the break start must be in UTC
            // for the difference to be right.
            TimeSpan timeOnBreak = DateTime.UtcNow - currentBreak.StartTime;
            byte breakMinimum = breakType.MinimumMinutes;

            if (timeOnBreak.TotalMinutes >= breakMinimum)
            {
                timeLeft = null;
                return true;
            }
            else
            {
                // Example: a 15-minute minimum after 9m 30s on break leaves 5m 30s.
                timeLeft = TimeSpan.FromMinutes(breakMinimum) - timeOnBreak;
                return false;
            }
        }

        public static void Validate(Shift shift, IState state, Pos.Settings.ILocationSettings settings)
        {
            // Only this employee's shifts from state take part in the overlap check.
            Shifts shifts = state.GetEmployeeState(shift.EmployeeId).Shifts;
            Validate(shift, shifts);
        }

        public static void Validate(Shift shift, Shifts shifts)
        {
            // The overlap check runs first, so it wins over the time-order errors below.
            if (shifts.GetOverlappingShift(shift) != null)
                throw new Pos.State.Exceptions.ShiftOverlapsException();

            // A shift with EndTime at MinValue is still open and skips the order check.
            if (shift.EndTime != DateTime.MinValue)
            {
                if (shift.StartTime > shift.EndTime)
                    throw new Pos.State.Exceptions.EndTimeBeforeStartException();
            }

            foreach (Break shiftBreak in shift.Breaks)
            {
                // Every break must start at or after the shift start, even while the shift is
                // still open.
                if (shiftBreak.StartTime < shift.StartTime)
                    throw new Pos.State.Exceptions.BreakMustStartDuringShiftException();
                // An open shift has EndTime of MinValue, so the break end is only checked once the
                // shift has ended.
                if (shift.EndTime != DateTime.MinValue && shiftBreak.EndTime > shift.EndTime)
                    throw new Pos.State.Exceptions.BreakMustEndDuringShiftException();
                // A break that has not ended skips its own order check.
                if (shiftBreak.EndTime != DateTime.MinValue)
                {
                    if (shiftBreak.StartTime > shiftBreak.EndTime)
                        throw new Pos.State.Exceptions.EndTimeBeforeStartException();
                }
            }
        }
        #endregion


    }
}
