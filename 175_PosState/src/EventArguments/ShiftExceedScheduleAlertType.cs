/*
 * Three shift alert outcomes, numbered 0 to 2 in order.
 */
namespace Pos.State.EventArguments
{
    /// <summary>Description.</summary>
    public enum ShiftExceedScheduleAlertType
    {
        EarlyClockout,
        ShiftTimeExceeded = 1,
        OnTime = 2
    }
}
