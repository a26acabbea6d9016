/*
 * Bit flags for card entry methods; each value is its own bit, so Swipe | Tap is 0x3.
 */
using System;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Enums
{
    [Flags]
    public enum CardInputMethodSdk : byte
    {
        None = 0x0,
        Swipe = 0x1,
        Tap = 0x2,
        Insert = 0x4,
        // keyed in (FakePay gift cards)
        Manual = 0x8
    }
}
