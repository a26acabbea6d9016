/*
 * Bit flags for how a card was presented, so several can combine.
 */
using System;

namespace Syrator.Hardware.PaymentDevice.Core
{
    [Flags]
    public enum CardInputMethod : byte
    {
        None = 0x00,
        Swipe = 0x01,
        Tap = 0x02,
        Insert = 0x04
    }
}
