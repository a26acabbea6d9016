/*
 * Event data that carries which kind of shift-exceeds-schedule alert was raised.
 */
using System;

namespace Pos.State.EventArguments
{
    public class ShiftExceedScheduleAlertEventArgs : EventArgs
    {
        /// <summary>
        /// Get-only, so the alert type is fixed at construction.
        /// </summary>
        public ShiftExceedScheduleAlertType ShiftExceedScheduleAlertType { get; }

        public ShiftExceedScheduleAlertEventArgs(ShiftExceedScheduleAlertType shiftExceedScheduleAlertType)
        {
            ShiftExceedScheduleAlertType = shiftExceedScheduleAlertType;
        }
    }
}
