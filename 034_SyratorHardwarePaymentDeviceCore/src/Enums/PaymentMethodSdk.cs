/*
 * Bit flags for payment methods, one bit each, so CreditCard | DebitCard is 0x5.
 */
using System;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Enums
{
    [Flags]
    public enum PaymentMethodSdk : byte
    {
        None = 0,
        CreditCard = 0x1,
        GiftCard = 0x2,
        DebitCard = 0x4,
        ManualCreditCard = 0x8
    }
}
