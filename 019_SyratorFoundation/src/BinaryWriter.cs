/*
 * Serializes values into a growable byte buffer in the layout BinaryReader expects, appending at
 * Position and recording the furthest byte written as Length. Every write funnels into WriteBytes,
 * which grows the buffer through CheckCapacity, copies the bytes and advances Position. Fixed-size
 * values use BitConverter, strings and byte arrays get an Int32 length prefix, and nullable
 * variants write a one-byte presence flag before the value. When done, callers take Length bytes
 * from Buffer, since Buffer is usually larger.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Syrator.Foundation.Serialization;

namespace Syrator.Foundation
{
	internal class BinaryWriter : IWriter
	{
		#region Constructors

		/// <summary>
		/// Capacity is only a starting size, since the buffer grows as needed; Length starts at 0.
		/// </summary>
		public BinaryWriter(int capacity)
		{
			_buffer = new byte[capacity];
		}

		#endregion

		#region Properties

		public byte[] Buffer
		{
			get { return _buffer; }
		}

		public int Length
		{
			get { return _length; }
		}

		internal static int MaximumArrayLength
		{
			get { return _maximumArrayLength; }
			set
			{
				if (value <= 0) throw new ArgumentException("MaximumArrayLength must be greater than zero.");
				_maximumArrayLength = value;
			}
		}

		internal static int MaximumStringLength
		{
			get { return _maximumStringLength; }
			set
			{
				if (value <= 0) throw new ArgumentException("MaximumStringLength must be greater than zero.");
				_maximumStringLength = value;
			}
		}

		/// <summary>
		/// Setting Position back lets later writes overwrite earlier bytes; Length keeps the
		/// highest position reached and never shrinks.
		/// </summary>
		public int Position
		{
			get { return _position; }
			set
			{
				if (value > _length) throw new ArgumentException("Position must not be greater than Length.");
				_position = value;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Replaces the buffer only when the write would run past its end, and copies the whole old
		/// buffer so nothing written so far is lost.
		/// </summary>
		private void CheckCapacity(int needed)
		{
			if (_position + needed > _buffer.Length)
			{
				var size = GetIdealCapacity(needed);
				var temp = _buffer;
				_buffer = new byte[size];
				Array.Copy(temp, _buffer, temp.Length);
			}
		}

		/// <summary>
		/// Doubles the capacity, or takes 1.25 times the required end if doubling is still too
		/// small. Example: capacity 1024, position 1000 and needed 2000 require 3000; doubling
		/// gives only 2048, so 3750 is used.
		/// </summary>
		private int GetIdealCapacity(int needed)
		{
			var capacity = _buffer.Length * 2;
			if (capacity < _position + needed) capacity = (int) ((_position + needed) * 1.25);
			return capacity;
		}

		public void WriteBoolean(bool value)
		{
			// True is stored as 1 and false as 0; BinaryReader treats any non-zero byte as true.
			WriteByte((byte) (value ? 1 : 0));
		}

		public void WriteBooleanNull(bool? value)
		{
			WriteBoolean(value != null);
			if (value != null) WriteBoolean((bool) value);
		}

		public void WriteByte(byte value)
		{
			WriteBytes(new byte[] {value});
		}

		public void WriteByteNull(byte? value)
		{
			WriteBoolean(value != null);
			if (value != null) WriteByte((byte) value);
		}

        public void WriteByteArray(byte[] value)
		{
			WriteByteArray(value, 0, value.Length, WriteOptions.None);
		}

        public void WriteByteArray(byte[] value, int index, int count, WriteOptions options)
		{
			// The limit is checked against count, the number of bytes actually written from index,
			// not against the whole array.
			if (count > MaximumArrayLength) throw new SerializationException("Maximum array length exceeded in BinaryWriter (Max:" + MaximumArrayLength + " Actual:" + count + ").");
			// With WriteOptions.NoLength the prefix is left out, and BinaryReader.ReadByteArray
			// always expects the prefix, so it cannot read such data back.
			if ((options & WriteOptions.NoLength) != WriteOptions.NoLength)
			{
				// Growing once for prefix and payload together avoids two reallocations.
				CheckCapacity(4 + count);
				WriteInt32(count);
			}
			WriteBytes(value, index, count);
		}

		public void WriteByteArrayNull(byte[] value)
		{
			WriteBoolean(value != null);
			if (value != null) WriteByteArray(value);
		}

		private void WriteBytes(byte[] bytes)
		{
			WriteBytes(bytes, 0, bytes.Length);
		}

		private void WriteBytes(byte[] bytes, int index, int count)
		{
			CheckCapacity(count);
			Array.Copy(bytes, index, _buffer, _position, count);
			_position += count;
			// Length only moves forward, so bytes beyond an overwritten region stay counted after
			// a backward Position change.
			if (_length < _position) _length = _position;
		}

		public void WriteChar(char value)
		{
			CheckCapacity(2);
			WriteBytes(BitConverter.GetBytes(value));
		}

		public void WriteDateTime(DateTime value)
		{
			WriteInt64(value.Ticks);
			WriteByte((byte) value.Kind);
		}

		public void WriteDateTimeNull(DateTime? value)
		{
			WriteBoolean(value != null);
			if (value != null) WriteDateTime((DateTime) value);
		}

        public void WriteDateTimeOffset(DateTimeOffset value)
        {
            WriteInt64(value.Ticks);
            WriteTimeSpan(value.Offset);
        }

        public void WriteDateTimeOffsetNull(DateTimeOffset? value)
        {
            WriteBoolean(value != null);
            if (value != null) WriteDateTimeOffset((DateTimeOffset)value);
        }

        /// <summary>
        /// Stores only the significant bytes of the 96-bit integer instead of a fixed 16 bytes.
        /// Zero of any scale becomes a single 0 byte and reads back as plain 0.
        /// </summary>
        public void WriteDecimal(decimal value)
		{
			if (value == 0)
			{
				WriteByte(0);
				return;
			}

			var bits = decimal.GetBits(value);
			// Finds the highest non-zero 32-bit word; for a non-zero value the loop stops on one.
			var index = 2;
			while (index > 0 && bits[index] == 0) index--;

			// Starts from all four bytes of that word and drops its leading zero bytes. Example:
			// 1.5m has bits {15,0,0,0x00010000}; index ends at 0, and shifts 24, 16 and 8 find
			// zero bytes, so scale ends at 1.
			var scale = (index*4) + 4;
			byte shift = 24;
			var lastByte = (bits[index] >> shift & 0xff);
		    for (;lastByte == 0;) {
		        scale--;
		        shift -= 8;
		        lastByte = (bits[index] >> shift & 0xff);
		    }

			CheckCapacity(2 + scale);
            // The arithmetic shift leaves the sign in bit 7 of the low byte, clear of the byte
            // count in bits 0 to 6, which is at most 12. The next byte is the power-of-ten scale
            // taken from bits 16 to 23.
            WriteByte((byte)(bits[3] >> 24 | scale));
            WriteByte((byte)((bits[3] >> 16) & 0xff));

			// Full words are written as Int32s. When the count is not a multiple of 4, the top
			// word is partial and is written byte by byte below, lowest byte first. For 1.5m no
			// Int32 is written and one byte 0x0F follows, giving 01 01 0F.
			var maximum = scale%4 == 0 ? index + 1 : index;
			for (var bitsIndex = 0; bitsIndex < maximum; bitsIndex++)
			    WriteInt32(bits[bitsIndex]);

			maximum = scale%4;
			shift = 0;

			for (var bitsIndex = 0; bitsIndex < maximum; bitsIndex++)
			{
				WriteByte((byte) (bits[index] >> shift & 0xff));
				shift += 8;
			}
		}

		public void WriteDecimalNull(decimal? value)
		{
			WriteBoolean(value != null);
			if (value != null) WriteDecimal((decimal) value);
		}

		public void WriteDouble(double value)
		{
			WriteBytes(BitConverter.GetBytes(value));
		}

		public void WriteDoubleNull(double? value)
		{
			WriteBoolean(value != null);
			if (value != null) WriteDouble((double) value);
		}

		public void WriteExceptionNull(Exception value)
		{
			WriteBoolean(value != null);
			if (value != null) WriteException(value);
		}

        /// <summary>
        /// Writes the assembly-qualified type name, then the message, then only the Data entries
        /// whose key is a string and whose value is a string or null. Other entries are skipped,
        /// and the count covers only the entries written.
        /// </summary>
        public void WriteException(Exception value)
		{
			WriteType(value);
			WriteStringNull(value.Message);
			var items = value.Data.Cast<System.Collections.DictionaryEntry>().Where(i => i.Key is string && (i.Value is string || i.Value == null)).ToArray();
			WriteInt32(items.Length);
			if (items.Length > 0)
			{
				foreach (var item in items)
				{
					WriteString((string) item.Key);
					WriteStringNull((string) item.Value);
				}
			}
            // An exception that implements ISerialize appends its own fields last, and
            // ReadException reads them after creating the instance.
            if (value is ISerialize) WriteObject(value as ISerialize);
		}

		public void WriteGuid(Guid value)
		{
			WriteBytes(value.ToByteArray());
		}

		public void WriteGuidNull(Guid? value)
		{
			WriteBoolean(value != null);
			if (value != null) WriteGuid((Guid) value);
		}

		public void WriteInt16(short value)
		{
			WriteBytes(BitConverter.GetBytes(value));
		}

		public void WriteInt16Null(short? value)
		{
			WriteBoolean(value != null);
			if (value != null) WriteInt16((short) value);
		}

		public void WriteInt32(int value)
		{
			WriteBytes(BitConverter.GetBytes(value));
		}

		public void WriteInt32Null(int? value)
		{
			WriteBoolean(value != null);
			if (value != null) WriteInt32((int) value);
		}

		public void WriteInt64(long value)
		{
			WriteBytes(BitConverter.GetBytes(value));
		}

		public void WriteInt64Null(long? value)
		{
			WriteBoolean(value != null);
			if (value != null) WriteInt64((long) value);
		}

		/// <summary>
		/// The object writes its own fields into this writer, in the order its Read expects.
		/// </summary>
		public void WriteObject(ISerialize value)
		{
			value.Write(this);
		}

	    public void WriteObjectList<T>(List<T> values) where T : ISerialize
	    {
	        WriteInt32(values.Count);
	        foreach (var value in values)
	        {
	            WriteObject(value);
	        }
	    }

		public void WriteObjectNull(ISerialize value)
		{
			WriteBoolean(value != null);
			if (value != null) WriteObject(value);
		}

		public void WriteSByte(sbyte value)
		{
			WriteByte((byte) value);
		}

		public void WriteSingle(float value)
		{
			WriteBytes(BitConverter.GetBytes(value));
		}

		public void WriteString(String value)
		{
			// This limit counts UTF-16 characters before encoding, while the prefix written is the
			// UTF-8 byte count.
			if (value.Length > MaximumStringLength) throw new SerializationException("Maximum string length exceeded in BinaryWriter (Max:" + MaximumStringLength + " Actual:" + value.Length + ").");
			var bytes = System.Text.Encoding.UTF8.GetBytes(value);
			CheckCapacity(bytes.Length + 4);
			WriteInt32(bytes.Length);
			WriteBytes(bytes);
		}

		public void WriteStringNull(String value)
		{
			WriteBoolean(value != null);
			if (value != null) WriteString(value);
		}

		public void WriteTimeSpan(TimeSpan value)
		{
			WriteInt64(value.Ticks);
		}

		public void WriteTimeSpanNull(TimeSpan? value)
		{
			WriteBoolean(value != null);
			if (value != null) WriteTimeSpan((TimeSpan) value);
		}

        /// <summary>
        /// The assembly-qualified name lets Type.GetType in the reader find the type outside the
        /// current assembly.
        /// </summary>
        private void WriteType(object value)
        {
            WriteString((value).GetType().AssemblyQualifiedName);
        }

		public void WriteUInt16(ushort value)
		{
			WriteBytes(BitConverter.GetBytes(value));
		}

		public void WriteUInt16Null(ushort? value)
		{
            WriteBoolean(value != null);
            if (value != null) WriteUInt16((ushort) value);
		}

		public void WriteUInt32(uint value)
		{
			WriteBytes(BitConverter.GetBytes(value));
		}

		public void WriteUInt32Null(uint? value)
		{
			WriteBoolean(value != null);
			if (value != null) WriteUInt32((uint) value);
		}

		public void WriteUInt64(ulong value)
		{
			WriteBytes(BitConverter.GetBytes(value));
		}

		#endregion

		#region Members

		private static int _maximumArrayLength = Defines.DefaultMaximumSerializedArraySize;
		private static int _maximumStringLength = Defines.DefaultMaximumSerializedStringLength;

		private byte[] _buffer;
		private int _length;
		private int _position;

		#endregion
	}
}
