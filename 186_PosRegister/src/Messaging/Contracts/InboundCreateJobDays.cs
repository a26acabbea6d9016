/*
 * Bit-flag days for inbound job creation; for example Monday | Wednesday | Friday = 2 + 8 + 32 =
 * 42, and None is 0.
 */
using System;

namespace Pos.Register.Messaging.Contracts
{
    [Flags]
    public enum InboundCreateJobDays
    {
        None = 0,
        Sunday = 1,
        Monday = 2,
        Tuesday = 4,
        Wednesday = 8,
        Thursday = 16,
        Friday = 32,
        Saturday = 64
    }
}
