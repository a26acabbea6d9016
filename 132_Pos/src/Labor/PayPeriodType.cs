/*
 * Pay period kinds stored in one byte, explicitly numbered 0 to 4.
 */
using Syrator.Foundation;

namespace Pos.Labor
{
    public enum PayPeriodType : byte
    {
        Weekly          = 0,
        BiWeekly        = 1,
        Monthly         = 2,
        SemiMonthly     = 3,
        Daily = 4,
    }
}
