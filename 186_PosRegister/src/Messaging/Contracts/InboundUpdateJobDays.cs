/*
 * Bit-flag days for inbound job updates, with the same values as the create variant; Sunday |
 * Saturday = 1 + 64 = 65.
 */
using System;

namespace Pos.Register.Messaging.Contracts
{
    [Flags]
    public enum InboundUpdateJobDays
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
