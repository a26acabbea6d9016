/*
 * Byte flag set of report date kinds; powers of two combine, for example Day | Week = 3.
 */
using System;

namespace Pos.Reporting
{
    [Flags]
    public enum ReportDateType : byte
    {
        None      = 0,
        Day       = 1,
        Week      = 2,
        Month     = 4,
        DateRange = 8,
        PayPeriod = 16,
    }
}
