/*
 * Builds and parses a length-prefixed binary message in one growable byte array. Writers append at
 * _length and grow the array when needed. Readers consume from _readPosition and throw
 * InvalidOperationException when a read would pass _length. A new message starts with _length at
 * 2, which keeps the first two bytes free until WriteLength stores the total there, so WriteLength
 * has to follow every other write. Fields are stored as fixed-width ASCII, packed BCD with two
 * digits per byte, one-byte length prefixes, and big-endian 64-bit integers.
 */
using System;
using System.Linq;
using System.Text;

namespace Syrator.Gift.Svs.Data
{
    internal class MessageData
    {
        private const int DefaultCapacity = 1024;
        private static readonly decimal FillFactor = (decimal)1.5;

        /// <summary>
        /// The array can be longer than the message; only the first _length bytes are content.
        /// </summary>
        private byte[] _buffer;
        private int _length;
        private int _readPosition;

        /// <summary>
        /// Returns the whole backing array, which can be longer than Length after growth, so
        /// callers need Length to know how many bytes form the message.
        /// </summary>
        internal byte[] Buffer
        {
            get { return _buffer; }
        }

        internal int Length
        {
            get { return _length; }
        }

        internal MessageData()
        {
            _buffer = new byte[DefaultCapacity];
            // Reserves bytes 0 and 1 for the length prefix that WriteLength fills in.
            _length = 2;
        }

        internal MessageData(byte[] buffer)
        {
            _buffer = buffer;
            // The read position starts at 0, so reading begins with the first byte of the given
            // array.
            _length = buffer.Length;
        }

        private void CheckReadAvailable(int bytes)
        {
            if (_readPosition + bytes > _length)
                throw new InvalidOperationException();
        }

        private void EnsureWriteCapacity(int bytesNeeded)
        {
            if (_buffer.Length - _length < bytesNeeded)
            {
                // Example: a 1024-byte array with _length 1020 that needs 8 more bytes grows to
                // (1024 + 8) * 1.5 = 1548 bytes, and the old contents are copied over.
                var buffer = new byte[(int)((_buffer.Length + bytesNeeded) * FillFactor)];
                Array.Copy(_buffer, buffer, _buffer.Length);
                _buffer = buffer;
            }
        }

        /// <summary>
        /// '=' maps to nibble 0xD, and every other character is taken as a decimal digit.
        /// </summary>
        private byte GetBcdValue(char value) => value == '=' ? (byte)0xd : (byte)(value - '0');

        /// <summary>
        /// Each byte gives two digits, high nibble first, and the joined text is parsed as a
        /// number, so the leading zero padding drops out. Example: digits 5 reads the 3 bytes 0x01
        /// 0x23 0x45 as "012345" and returns 12345.
        /// </summary>
        internal ulong ReadBcd(byte digits)
        {
            // Round up to multiple of 2.
            if (digits % 2 == 1)
                ++digits;

            var bytes = digits / 2;
            CheckReadAvailable(bytes);

            var builder = new StringBuilder();
            for (var i = 0; i < bytes; ++i)
            {
                var value = _buffer[_readPosition++];
                builder.Append((char)('0' + ((value & 0xf0) >> 4)));
                builder.Append((char)('0' + (value & 0x0f)));
            }
            return ulong.Parse(builder.ToString());
        }

        private byte ReadByte()
        {
            CheckReadAvailable(1);
            return _buffer[_readPosition++];
        }

        internal static ushort ReadLength(byte[] buffer)
        {
            // The value is big-endian, so on little-endian hosts the first two bytes of the
            // caller's array are reversed in place before conversion.
            if (BitConverter.IsLittleEndian)
                Array.Reverse(buffer, 0, 2);
            return BitConverter.ToUInt16(buffer, 0);
        }

        internal string ReadFixed(int length) => ReadFixed(length, false);

        /// <summary>
        /// Text fields are left-justified and padded with spaces, numbers right-justified with zeros.
        /// </summary>
        internal string ReadFixed(int length, bool leftJustify) => ReadFixed(length, leftJustify, leftJustify ? ' ' : '0');

        internal string ReadFixed(int length, bool leftJustify, char paddingCharacter)
        {
            var value = ReadString(length);
            if (leftJustify)
            {
                var lastChar = value.Length - 1;
                // With '0' padding the first character is never stripped, so "000" becomes "0".
                // With spaces, "AB  " becomes "AB" and an all-space field becomes empty.
                var firstChar = paddingCharacter == '0' ? 1 : 0;
                while (lastChar >= firstChar && value[lastChar] == paddingCharacter)
                    --lastChar;
                value = value.Substring(0, lastChar + 1);
            }
            else
            {
                var firstChar = 0;
                // With '0' padding the last character is kept, so "00042" becomes "42" and "000"
                // becomes "0". With any other padding character, a field made only of padding
                // becomes empty.
                var lastChar = paddingCharacter == '0' ? value.Length - 1 : value.Length;
                while (firstChar < lastChar && value[firstChar] == paddingCharacter)
                    ++firstChar;
                value = value.Substring(firstChar);
            }
            return value;
        }

        internal long ReadInt64()
        {
            CheckReadAvailable(8);
            // On little-endian hosts the eight bytes are reversed inside _buffer itself, so the
            // stored message bytes change after this read.
            if (BitConverter.IsLittleEndian)
                Array.Reverse(_buffer, _readPosition, 8);
            var value = BitConverter.ToInt64(_buffer, _readPosition);
            _readPosition += 8;
            return value;
        }

        private string ReadString(int length)
        {
            CheckReadAvailable(length);
            var value = Encoding.ASCII.GetString(_buffer, _readPosition, length);
            _readPosition += length;
            return value;
        }

        internal ulong ReadVariable1()
        {
            // The prefix counts digits, not bytes. An odd count is rounded up because the packed
            // form carries a leading zero nibble.
            var length = ReadByte();

            // Round up to multiple of 2.
            if (length % 2 == 1)
                ++length;

            return ReadBcd(length);
        }

        internal string ReadVariable2()
        {
            var length = ReadByte();
            return ReadString(length);
        }

        internal void WriteBcd(ulong value, byte digits)
        {
            WriteBcd(value.ToString(), digits);
        }

        private void WriteBcd(string value, byte digits)
        {
            // Round up to multiple of 2.
            if (digits % 2 == 1)
                ++digits;

            // Pad with leading zeros.
            if (value.Length < digits)
                value = value.PadLeft(digits, '0');

            // The byte count comes from the padded text. Example: value "123" with digits 3
            // becomes "0123" and writes 0x01 0x23.
            var bytes = value.Length / 2;
            var buffer = new byte[bytes];
            for (var i = 0; i < bytes; ++i)
                buffer[i] = (byte)((GetBcdValue(value[i * 2]) << 4) | GetBcdValue(value[i * 2 + 1]));

            WriteBytes(buffer);
        }

        private void WriteByte(byte value)
        {
            EnsureWriteCapacity(1);
            _buffer[_length++] = value;
        }

        private void WriteBytes(byte[] bytes)
        {
            EnsureWriteCapacity(bytes.Length);
            Array.Copy(bytes, 0, _buffer, _length, bytes.Length);
            _length += bytes.Length;
        }

        internal void WriteFixed(string value, int length) => WriteFixed(value, length, false);

        internal void WriteFixed(string value, int length, bool leftJustify) => WriteFixed(value, length, leftJustify, leftJustify ? ' ' : '0');

        internal void WriteFixed(string value, int length, bool leftJustify, char paddingCharacter)
        {
            // A value longer than the field throws. Shorter values are padded on the right for
            // text and on the left for numbers.
            if (value.Length > length)
                throw new InvalidOperationException();

            if (value.Length < length)
            {
                if (leftJustify)
                    value = value.PadRight(length, paddingCharacter);
                else
                    value = value.PadLeft(length, paddingCharacter);
            }

            WriteString(value);
        }

        internal void WriteInt64(long value)
        {
            var buffer = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(buffer);
            WriteBytes(buffer);
        }

        internal void WriteLength()
        {
            // Stores the total length, including the two prefix bytes, big-endian at offset 0.
            // Example: _length 300 gives 0x01 0x2C. It overwrites bytes 0 and 1, so it only suits
            // messages built with the parameterless constructor.
            var buffer = BitConverter.GetBytes((short)_length);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(buffer);
            Array.Copy(buffer, _buffer, buffer.Length);
        }

        private void WriteString(string value)
        {
            WriteBytes(Encoding.ASCII.GetBytes(value));
        }

        internal void WriteVariable1(ulong value, byte minDigits = default(byte))
        {
            var text = value.ToString();
            if (text.Length < minDigits)
                text = text.PadLeft(minDigits, '0');

            WriteVariable1(text);
        }

        internal void WriteVariable1(string value)
        {
            // The prefix byte holds the digit count before rounding. Example: "12345" writes 5,
            // then 0x01 0x23 0x45, which ReadVariable1 reads back as 12345.
            var length = (byte)value.Length;

            WriteByte(length);

            // Round up to multiple of 2.
            if (length % 2 == 1)
                ++length;

            WriteBcd(value, length);
        }

        internal void WriteVariable2(string value)
        {
            // Writes one length byte followed by the ASCII characters, the layout that
            // ReadVariable2 reads back.
            WriteByte((byte)value.Length);
            WriteString(value);
        }
    }
}
