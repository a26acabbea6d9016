/*
 * Builds a 12-digit numeric key by scattering three things across bit positions 0 to 38: the bits
 * of a short key, a 22-bit value and a 4-bit checksum of both. Three fixed maps place them; the
 * maps are disjoint and together cover every position. GenerateKey gets the 22-bit value from
 * GetFenletecEncodedOrderId. Encode then computes the checksum, writes each part with SetBits,
 * which copies bit by bit through GetBit and SetBit, and lifts small results.
 */
using System;
using System.Collections;

namespace Pos.Loyalty.Fenletec.Client
{
    public static class FenletecKeyGenerator
    {
        static FenletecKeyGenerator()
        {
            StartingDate = new DateTimeOffset(1970, 1, 1, 0, 0, 0, TimeSpan.Zero);
            _checksumBits = [1, 2, 8, 27];
            _randomBits = [0, 12, 14, 6, 18, 10, 13, 25, 16, 19, 29, 22, 23, 24, 26, 30, 32, 34, 35, 36, 37, 38];
            _shortKeyBits = [3, 5, 7, 9, 11, 4, 17, 21, 15, 28, 20, 31, 33];
        }

        private static readonly DateTimeOffset StartingDate;

        private static readonly int[] _checksumBits;
        private static readonly int[] _randomBits;
        private static readonly int[] _shortKeyBits;

        /// <summary>
        /// Build the checksum by adding up all the mod16... then adding that to full-size variable.
        /// Then calculating mod 16 of that to get final checksum
        /// </summary>
        private static ulong CalculateChecksum(ulong shortKey, ulong orderId)
        {
            // Example: shortKey 0x1234 gives nibbles 4+3+2+1 = 10, and an order value of 0x5 adds
            // 5, so the sum and the checksum are both 15. A sum of 20 would give a checksum of 4.
            ulong checksum = 0;
            // first shortkey and orderid both need to be run thru the same thing
            // for the orderid you have 6 of these
            for (int i = 0; i < 4; ++i)
                checksum += (shortKey >> (i * 4)) & 15;
            for (int i = 0; i < 6; ++i)
                checksum += (orderId >> (i * 4)) & 15;

            checksum &= 15;
            return checksum;
        }

        private static ulong Encode(ulong shortKey, ulong orderId)
        {
            ulong checksum = CalculateChecksum(shortKey, orderId);
            ulong fenletec = 0;
            fenletec = SetBits(orderId, fenletec, _randomBits);
            fenletec = SetBits(checksum, fenletec, _checksumBits);
            fenletec = SetBits(shortKey, fenletec, _shortKeyBits);
            // The maps only fill bits 0 to 38, so the result is below 549755813888 (2^39), and
            // adding that value sets bit 39. Example: 50000000000 becomes 599755813888, so every
            // key has 12 decimal digits.
            if (fenletec < 100000000000)
                fenletec += 549755813888;
            return fenletec;
        }

        public static ulong GenerateKey(ulong shortKey, long orderId)
        {
            ulong fenletecEncOrderId = GetFenletecEncodedOrderId(orderId);
            ulong key = Encode(shortKey, fenletecEncOrderId);
            return key;
        }

        private static ulong GetBit(ulong number, int bit)
        {
            return (number & ((ulong)1 << bit)) >> bit;
        }

        private static ulong GetFenletecEncodedOrderId(long orderId)
        {
            Pos.Ordering.OrderIdHelper.Split(orderId, out var org, out var timestamp, out _, out _);

            var bits = new BitArray(64);
            var i = 0;
            Action<byte[], int> add = (originalBytes, count) =>
            {
                var orgBits = new BitArray(originalBytes);
                for (var y = 0; y < count; y++)
                {
                    bits[i++] = orgBits[y];
                }
            };

            // Milliseconds since the Unix epoch. Only the first 22 bits that BitConverter and
            // BitArray yield are copied; on a little-endian host these are the low 22 bits, so the
            // result equals timeDiff modulo 4194304.
            var timeDiff = (long)(DateTimeOffset.UtcNow - StartingDate).TotalMilliseconds;
            add.Invoke(BitConverter.GetBytes(timeDiff), 22);
            
            var bitString = new byte[8];
            bits.CopyTo(bitString, 0);

            return BitConverter.ToUInt64(bitString, 0);
        }

        private static ulong SetBit(ulong number, int bit, ulong value)
        {
            value &= 1;
            if (value == 1)
            {
                return number | ((ulong)1 << bit);
            }
            return number & ~((ulong)1 << bit);
        }

        private static ulong SetBits(ulong source, ulong destination, int[] map)
        {
            return SetBits(source, destination, map, map.Length);
        }

        private static ulong SetBits(ulong source, ulong destination, int[] map, int length)
        {
            for (int i = 0; i < length && i < map.Length; ++i)
            {
                destination = SetBit(destination, map[i], GetBit(source, i));
            }

            return destination;
        }
    }
}
