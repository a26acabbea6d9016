using System;
using System.Collections.Generic;

namespace Pos.State
{
    /// <summary />
    public interface ILaborAllocationOptions
    {
        /// <summary>
        ///     The first day of work week for overtime calculation. Default value is Sunday.
        /// </summary>
        DayOfWeek AccountingFirstDayOfWeek { get; }

        /// <summary>
        ///     List of OvertimeRules for use in allocating overtime. No default value.
        ///     Can be set by the host through the Interface.
        /// </summary>
        IReadOnlyList<OvertimeRule> OvertimeRules { get; }

        /// <summary>
        ///     Adjusts a date/time from UTC to the local time.
        /// </summary>
        /// <param name="input">Date/time to be adjusted from UTC to local time.</param>
        /// <returns>Date/time adjusted to the local time.</returns>
        DateTime GetLocalTime(DateTime input);
    }
}
