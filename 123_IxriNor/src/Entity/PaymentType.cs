/*
 * Byte-backed, serializable payment kinds numbered from Cash at 0 through None at 8.
 */
using System;

namespace IxriNor.Entity
{
    [Serializable]
    public enum PaymentType : byte
    {
        Cash = 0,
        Check,
        CreditCard,
        External,
        GiftCard,
        GiftCertificate,
        HouseAccount,
        Debit,
        None
    }
}
