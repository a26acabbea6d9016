/*
 * Converts 64-bit order ids to text and back, and splits an id into the location, business date,
 * terminal and transaction fields packed into its bits. GroupClientSettings.EncodeOrderIds chooses
 * the text form: plain decimal, or a fixed 12-character code of 5-bit symbols. The static
 * constructor builds the symbol string and its reverse lookup once, before any member is used.
 */
using System;
using System.Collections.Generic;
using Pos.Groups;

namespace Pos.Ordering
{
    public static class OrderIdHelper
    {
        public static DateTime OffsetDate
        {
            get { return _offsetDate; }
        }

        private static readonly DateTime _offsetDate;
        private static readonly string _table;
        private static readonly Dictionary<char, byte> _tableLookup;

        static OrderIdHelper()
        {
            _offsetDate = new DateTime(2009, 1, 1);
            // There are 32 symbols, so each character carries exactly 5 bits, and a symbol's index
            // in this string is its 5-bit value.
            _table = @"ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
            _tableLookup = new Dictionary<char, byte>(32);

            for (byte i = 0; i < _table.Length; i++)
            {
                _tableLookup.Add(_table[i], i);
            }
        }

        /// <summary>
        /// With encoding off, text that parses as a decimal long is returned directly. With
        /// encoding on, or when parsing fails, the text is decoded as 12 symbols, most significant
        /// first. Null, any length other than 12, or any character outside the table (lowercase
        /// included) returns 0.
        /// </summary>
        public static long FromString(string orderId, GroupClientSettings groupClientSettings)
        {
            long orderIdLong;

            if (!groupClientSettings.EncodeOrderIds)
            {
                if (long.TryParse(orderId, out orderIdLong))
                {
                    return orderIdLong;
                }
            }

            if (orderId == null || orderId.Length != 12)
            {
                return 0;
            }

            orderIdLong = 0;
            foreach (var digit in orderId)
            {
                orderIdLong <<= 5;
                byte value;
                if (!_tableLookup.TryGetValue(digit, out value))
                {
                    return 0;
                }
                orderIdLong += value;
            }

            return orderIdLong;
        }

        /// <summary>
        /// Writes the low 60 bits as 12 symbols, least significant on the right. For example, 33
        /// gives index 1 ('B'), then 1 ('B'), then zeros ('A'), producing AAAAAAAAAABB, which
        /// FromString turns back into 33.
        /// </summary>
        public static string ToString(long orderId, GroupClientSettings groupClientSettings)
        {
            if (groupClientSettings.EncodeOrderIds)
            {
                var chars = new char[12];
                for (var i = 11; i >= 0; i--)
                {
                    var index = (int)(orderId & 31);
                    var chr = _table[index];
                    chars[i] = chr;
                    orderId >>= 5;
                }
                return new string(chars);
            }

            return orderId.ToString();
        }

        /// <summary>
        /// Keeps the low 35 bits, dropping everything from bit 35 up, which is where Split reads
        /// the location.
        /// </summary>
        public static long GetNoLocation(long orderId)
        {
            return orderId & 0x7FFFFFFFF;
        }

        /// <summary>
        /// Keeps the low 21 bits: the terminal field (bits 11–20) and the transaction field (bits
        /// 0–10).
        /// </summary>
        public static int GetShort(long orderId)
        {
            return (int)(orderId & 0x1FFFFF);
        }

        /// <summary>
        /// Shifts each masked field down to a plain value. The business date is a day count added
        /// to OffsetDate.
        /// </summary>
        public static void Split(long orderId, out int locationNumber, out DateTime businessDate, out short terminalNumber, out short transactionNumber)
        {
            long rawLocationNumber, rawBusinessDate, rawTerminalNumber, rawTransactionNumber;

            SplitRaw(orderId, out rawLocationNumber, out rawBusinessDate, out rawTerminalNumber, out rawTransactionNumber);

            locationNumber = (int)(rawLocationNumber >> 0x23);
            businessDate = _offsetDate.AddDays((int)(rawBusinessDate >> 0x15));
            terminalNumber = (short)(rawTerminalNumber >> 0x0B);
            transactionNumber = (short)rawTransactionNumber;
        }

        /// <summary>
        /// Returns each field still at its position in the id, unshifted; Split does the shifting.
        /// </summary>
        public static void SplitRaw(long orderId, out long locationNumber, out long businessDate, out long terminalNumber, out long transactionNumber)
        {
            locationNumber = orderId & 0x0FFFFFFA00000000;
            businessDate = orderId & 0x7FFE00000;
            terminalNumber = orderId & 0x1FF800;
            transactionNumber = orderId & 0x7FF;
        }
    }
}
