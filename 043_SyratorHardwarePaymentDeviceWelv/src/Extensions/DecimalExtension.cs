/*
 * Rounds or formats decimal values through a .NET format string, which defaults to two decimal
 * places.
 */
using System;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.Extensions
{
    public static class DecimalExtension
    {
        public const string DecimalFormatter = "0.00";

        public static decimal ToDecimal(this decimal val, string formatter = DecimalFormatter)
        {
           // Rounds by going through text and back, for example 12.346m becomes "12.35" and then
           // 12.35m. Both steps use the current culture.
           return Convert.ToDecimal(val.ToString(formatter));
        }

        public static string ToDecimalString(this decimal val, string formatter = DecimalFormatter)
        {
            return val.ToString(formatter);
        }
    }
}
