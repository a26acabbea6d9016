/*
 * Converts values into the numeric and fixed-width string forms used by SVS messages. It covers
 * amounts in cents, MMDD dates, HHMMSS times, a zero-padded 15-character store and division
 * identifier, and PIN data padded to eight characters.
 */
using System;

namespace Syrator.Gift.Svs
{
    internal static class SvsHelper
    {
        internal static decimal GetAmount(ulong amount)
        {
            // Cents to currency: 1234 becomes 12.34.
            return amount / 100m;
        }

        internal static ulong GetAmount(decimal amount)
        {
            // The cast truncates, so 12.345 becomes 1234. A negative amount makes the
            // decimal-to-ulong conversion throw OverflowException.
            return (ulong)(amount * 100);
        }

        internal static ushort GetDate(DateTime date)
        {
            // MMDD as a number: March 7 gives 3*100 + 7 = 307.
            return (ushort)(date.Month * 100 + date.Day);
        }

        internal static string GetStoreDivisionNumber(string storeNumber, string divisionNumber)
        {
            if (string.IsNullOrEmpty(divisionNumber))
            {
                // A missing division becomes five zeros. Store and division "123" and "7" give
                // "0000000123" + "00007".
                divisionNumber = new string('0', 5);
            }
            else
            {
                if (divisionNumber.Length > 5)
                {
                    throw new ArgumentException();
                }

                if (divisionNumber.Length < 5)
                {
                    divisionNumber = divisionNumber.PadLeft(5, '0');
                }
            }

            if (string.IsNullOrEmpty(storeNumber))
            {
                throw new ArgumentException();
            }

            if (storeNumber.Length < 10)
            {
                storeNumber = storeNumber.PadLeft(10, '0');
            }
            else if (storeNumber.Length > 10)
            {
                throw new ArgumentException();
            }

            return storeNumber + divisionNumber;
        }

        internal static uint GetTime(DateTime time)
        {
            TimeSpan ts = time.TimeOfDay;
            return (uint)(ts.Hours * 10000 + ts.Minutes * 100 + ts.Seconds);
        }

        internal static string ValidatePinData(string pinData)
        {
            if (pinData.Length > 0 && pinData.Length < 8)
            {
                // Left-pads one to seven characters with zeros to a length of eight, so "1234"
                // becomes "00001234". Empty and longer strings are returned unchanged.
                return new string('0', 8 - pinData.Length) + pinData;
            }

            return pinData;
        }
    }
}
