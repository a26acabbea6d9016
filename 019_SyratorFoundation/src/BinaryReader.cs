/*
 * Reads values back from a byte buffer in exactly the layout BinaryWriter produces, moving a read
 * position forward over the first Length bytes. Fixed-size primitives come straight from
 * BitConverter in the platform's native byte order. Strings and byte arrays carry an Int32 length
 * prefix that is checked against the static limits. Nullable variants are preceded by a one-byte
 * presence flag. Each read calls CheckAvailable before it consumes the bytes of the value, so
 * running past Length raises SerializationException. Reads must match the writes in order and
 * type, because nothing in the data marks where one value ends.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;

namespace Syrator.Foundation
{
	internal class BinaryReader : IReader
	{
		#region Constructors

		/// <summary>
		/// Length starts at 0, so Available is 0 and every read fails until Buffer is filled and
		/// Length is set.
		/// </summary>
		public BinaryReader(int capacity)
		{
			_buffer = new byte[capacity];
		}

		/// <summary>
		/// Wraps the caller's array itself rather than a copy, so later changes to that array are
		/// seen by this reader; only the first length bytes are readable.
		/// </summary>
		public BinaryReader(byte[] buffer, int length)
		{
			_buffer = buffer;
			_length = length;
		}

		/// <summary>
		/// Copies the next length bytes at the source's Position into a new buffer and advances the
		/// source past them, giving an independent reader over that slice.
		/// </summary>
		public BinaryReader(IReader source, int length)
		{
			_buffer = new byte[length];
			Array.Copy(source.Buffer, source.Position, _buffer, 0, length);
			source.Position += length;
			_length = length;
		}

		#endregion

		#region Properties

		public int Available
		{
			get { return _length - _position; }
		}

		public byte[] Buffer
		{
			get { return _buffer; }
		}

		public int Capacity
		{
			get { return _buffer.Length; }
		}

		/// <summary>
		/// The setter does not add to the free space; it reallocates the buffer to exactly Length +
		/// value bytes and keeps only the first Length bytes. For example, with Length 10 and value
		/// 50 the new Capacity is 60, and any old bytes past index 9 are dropped.
		/// </summary>
		public int CapacityAvailable
		{
			get { return _buffer.Length - _length; }
			set
			{
				if (value <= 0) throw new ArgumentException("CapacityAvailable must be greater than zero.");
				var temp = _buffer;
				_buffer = new byte[_length + value];
				Array.Copy(temp, _buffer, _length);
			}
		}

		/// <summary>
		/// Marks how many bytes of Buffer hold readable data, and it must lie in 1..Capacity.
		/// </summary>
		public int Length
		{
			get { return _length; }
			set
			{
				if (value <= 0) throw new ArgumentException("Length must be greater than zero.");
				if (value > _buffer.Length) throw new ArgumentException("Length must be less than or equal to Capacity.");
				_length = value;
			}
		}

		/// <summary>
		/// Static, so the limit is shared by every BinaryReader; BinaryWriter keeps its own
		/// separate limits.
		/// </summary>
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
		/// Can be moved back to re-read data; a value equal to Length means everything has been
		/// consumed.
		/// </summary>
		public int Position
		{
			get { return _position; }
			set
			{
				if (value > _length) throw new ArgumentException("Position must be less than or equal to Length.");
				_position = value;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Throws before any byte is consumed, which is why each fixed-size read checks first and
		/// only then advances _position.
		/// </summary>
		private void CheckAvailable(int count)
		{
			if (Available < count) throw new SerializationException("More bytes requested than available.");
		}

		public bool ReadBoolean()
		{
			return ReadByte() != 0;
		}

		/// <summary>
		/// Takes two bytes when the value is present: the presence flag, then the value byte.
		/// </summary>
		public bool? ReadBooleanNull()
		{
			return ReadBoolean() ? (bool?) ReadBoolean() : null;
		}

		public byte ReadByte()
		{
			CheckAvailable(1);
			return _buffer[_position++];
		}

		public byte? ReadByteNull()
		{
			return ReadBoolean() ? (byte?) ReadByte() : null;
		}

		/// <summary>
		/// Layout is an Int32 byte count followed by that many raw bytes; the result is a fresh
		/// copy, not a view into the buffer.
		/// </summary>
		public byte[] ReadByteArray()
		{
			var length = ReadInt32();
			if (length > MaximumArrayLength) throw new SerializationException("Maximum array length exceeded in BinaryReader (Max:" + MaximumArrayLength + " Actual:" + length + ").");
			CheckAvailable(length);
			var value = new byte[length];
			Array.Copy(_buffer, _position, value, 0, length);
			_position += length;
			return value;
		}

		public byte[] ReadByteArrayNull()
		{
			return ReadBoolean() ? ReadByteArray() : null;
		}

		public char ReadChar()
		{
			CheckAvailable(2);
			var value = BitConverter.ToChar(_buffer, _position);
			_position += 2;
			return value;
		}

		/// <summary>
		/// Ticks are range-checked before the DateTime is built, so bad input surfaces as
		/// SerializationException; the byte that follows is the DateTimeKind.
		/// </summary>
		public DateTime ReadDateTime()
		{
			var ticks = ReadInt64();
			if (ticks > DateTime.MaxValue.Ticks || ticks < DateTime.MinValue.Ticks) throw new SerializationException(String.Format("Ticks value out of allowable range in {0} (Actual:{1}).", "BinaryReader", ticks));
			return new DateTime(ticks, (DateTimeKind)ReadByte());
		}
        
		public DateTime? ReadDateTimeNull()
		{
			return ReadBoolean() ? (DateTime?) ReadDateTime() : null;
		}

        /// <summary>
        /// Arguments are evaluated left to right: the clock ticks are read first, then the offset
        /// ticks, which matches WriteDateTimeOffset.
        /// </summary>
        public DateTimeOffset ReadDateTimeOffset()
		{
			return new DateTimeOffset(ReadInt64(), ReadTimeSpan());
		}

        public DateTimeOffset? ReadDateTimeOffsetNull()
		{
			return ReadBoolean() ? (DateTimeOffset?) ReadDateTimeOffset() : null;
		}

        /// <summary>
        /// Decodes WriteDecimal's compact form. The low 7 bits of the first byte give how many
        /// bytes of the 96-bit integer follow, and its top bit is the sign. The next byte is the
        /// power-of-ten scale. A count of 0 means zero, and nothing more is read. Whole Int32 words
        /// come first, then a 3-, 2- or 1-byte tail, filling bits from the low word. Example: bytes
        /// 01 01 0F give count 1, scale 1 and integer 15, so 1.5.
        /// </summary>
        public decimal ReadDecimal()
		{
			var scaleByte = ReadByte();
			var scale = (byte) (scaleByte & 0x7f);
			if (scale == 0) return 0;
			CheckAvailable(scale);
			var isNegative = (scaleByte & 0x80) == 0x80;
			var check = ReadByte();
			var bits = new int[3];
			var bitsIndex = 0;
			while (scale != 0)
			{
				if (scale >= 4)
				{
					bits[bitsIndex++] = ReadInt32();
					scale -= 4;
					continue;
				}
				if (scale == 3)
				{
					// C# evaluates operands left to right, so the three bytes are read low,
					// middle, then high.
					bits[bitsIndex++] = ReadByte() + (ReadByte() << 8) + (ReadByte() << 16);
					scale -= 3;
					continue;
				}
				if (scale == 2)
				{
					// The cast to ushort stops sign extension, so 0xFFFF becomes 65535 rather than
					// -1.
					bits[bitsIndex++] = (ushort) ReadInt16();
					scale -= 2;
					continue;
				}
				bits[bitsIndex++] = ReadByte();
				scale--;
			}
			while (bitsIndex < 3) bits[bitsIndex++] = 0;
			return new decimal(bits[0], bits[1], bits[2], isNegative, check);
		}

        public decimal? ReadDecimalNull()
		{
			return ReadBoolean() ? (decimal?) ReadDecimal() : null;
		}

		public double ReadDouble()
		{
			CheckAvailable(8);
			var value = BitConverter.ToDouble(_buffer, _position);
			_position += 8;
			return value;
		}

		public double? ReadDoubleNull()
		{
			return ReadBoolean() ? (double?) ReadDouble() : null;
		}

		public Guid ReadGuid()
		{
			CheckAvailable(16);
			// Guid(byte[]) needs exactly 16 bytes, so the value is copied out in the order
			// Guid.ToByteArray wrote it.
			var buffer = new byte[16];
			Array.Copy(_buffer, _position, buffer, 0, 16);
			_position += 16;
			return new Guid(buffer);
		}

	    /// <summary>
	    /// Rebuilds an exception written by WriteException. The type is resolved from its
	    /// assembly-qualified name and needs a public parameterless constructor for
	    /// Activator.CreateInstance. The message, the string Data entries and any ISerialize state
	    /// then follow in that order.
	    /// </summary>
	    public Exception ReadException()
	    {
	        var type = ReadType();
	        if (!typeof(Exception).IsAssignableFrom(type)) throw new SerializationException("Serialized type is not an exception type.");
	        var exception = (Exception)Activator.CreateInstance(type);

	        var message = ReadStringNull();
	        if (message != null)
	        {
	            // Exception.Message has no setter, so the private _message field of the base class
	            // is set through reflection.
	            typeof(Exception).GetField("_message", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(exception, message);
	        }

	        var count = ReadInt32();
	        if (count > 0)
	        {
	            for (var index = 0; index < count; index++)
	            {
	                var key = ReadString();
	                var value = ReadStringNull();
	                // Data.Add throws on a duplicate key, so repeated keys in the stream fail the
	                // read.
	                exception.Data.Add(key, value);
	            }
	        }

		    if (exception is ISerialize) {
			    (exception as ISerialize).Read(this);
		    }

			return exception;
	    }

	    public Exception ReadExceptionNull()
	    {
	        return ReadBoolean() ? ReadException() : null;
	    }

        public Guid? ReadGuidNull()
		{
			return ReadBoolean() ? (Guid?) ReadGuid() : null;
		}

		public short ReadInt16()
		{
			CheckAvailable(2);
			var value = BitConverter.ToInt16(_buffer, _position);
			_position += 2;
			return value;
		}

		public short? ReadInt16Null()
		{
			return ReadBoolean() ? (short?) ReadInt16() : null;
		}

		public int ReadInt32()
		{
			CheckAvailable(4);
			var value = BitConverter.ToInt32(_buffer, _position);
			_position += 4;
			return value;
		}

		public int? ReadInt32Null()
		{
			return ReadBoolean() ? (int?) ReadInt32() : null;
		}

		public long ReadInt64()
		{
			CheckAvailable(8);
			var value = BitConverter.ToInt64(_buffer, _position);
			_position += 8;
			return value;
		}

		public long? ReadInt64Null()
		{
			return ReadBoolean() ? (long?) ReadInt64() : null;
		}

		/// <summary>
		/// The instance is created first and then reads its own fields, so T's Read must consume
		/// exactly what its Write produced.
		/// </summary>
		public T ReadObject<T>() where T : ISerialize, new()
		{
			var value = new T();
			value.Read(this);
			return value;
		}

	    /// <summary>
	    /// An Int32 count precedes the items; a count of 0 yields an empty list.
	    /// </summary>
	    public List<T> ReadObjectList<T>() where T : ISerialize, new()
	    {
	        var count = ReadInt32();
	        var values = new List<T>(count);
	        for (var index = 0; index < count; index++) {
	            var value = ReadObject<T>();
	            values.Add(value);
	        }
	        return values;
	    }
 
        public T ReadObjectNull<T>() where T : class, ISerialize, new()
		{
			return ReadBoolean() ? ReadObject<T>() : null;
		}

		public sbyte ReadSByte()
		{
			return (sbyte) ReadByte();
		}

		public float ReadSingle()
		{
			CheckAvailable(4);
			var value = BitConverter.ToSingle(_buffer, _position);
			_position += 4;
			return value;
		}

		/// <summary>
		/// The limit applies to the encoded UTF-8 byte count, and the bytes are decoded in place
		/// without an intermediate copy.
		/// </summary>
		public String ReadString()
		{
			var byteCount = ReadInt32();
			if (byteCount > MaximumStringLength) throw new SerializationException("Maximum string length exceeded in BinaryReader (Max:" + MaximumStringLength + " Actual:" + byteCount + ").");
			CheckAvailable(byteCount);
			var value = Encoding.UTF8.GetString(_buffer, _position, byteCount);
			_position += byteCount;
			return value;
		}

		public String ReadStringNull()
		{
			return ReadBoolean() ? ReadString() : null;
		}

		public TimeSpan ReadTimeSpan()
		{
			return new TimeSpan(ReadInt64());
		}

		public TimeSpan? ReadTimeSpanNull()
		{
			return ReadBoolean() ? (TimeSpan?) ReadTimeSpan() : null;
		}

		public ushort ReadUInt16()
		{
			CheckAvailable(2);
			var value = BitConverter.ToUInt16(_buffer, _position);
			_position += 2;
			return value;
		}

        /// <summary>
        /// Type.GetType with throwOnError set to true raises an exception when the name cannot be
        /// resolved, instead of returning null.
        /// </summary>
        private Type ReadType()
        {
            return Type.GetType(ReadString(), true);
        }

        public ushort? ReadUInt16Null()
		{
			return ReadBoolean() ? (ushort?) ReadUInt16() : null;
		}

		public uint ReadUInt32()
		{
			CheckAvailable(4);
			var value = BitConverter.ToUInt32(_buffer, _position);
			_position += 4;
			return value;
		}

		public uint? ReadUInt32Null()
		{
			return ReadBoolean() ? (uint?) ReadUInt32() : null;
		}

		public ulong ReadUInt64()
		{
			CheckAvailable(8);
			var value = BitConverter.ToUInt64(_buffer, _position);
			_position += 8;
			return value;
		}

		#endregion

		#region Members

		/// <summary>
		/// Initial limits come from Defines and can be changed through the static properties.
		/// </summary>
		private static int _maximumArrayLength = Defines.DefaultMaximumSerializedArraySize;
		private static int _maximumStringLength = Defines.DefaultMaximumSerializedStringLength;

		private byte[] _buffer;
		private int _length;

		private int _position;

		#endregion
	}
}
