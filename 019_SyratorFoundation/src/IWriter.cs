/*
 * Writes values into a byte buffer for ISerialize.Write, one method per type; IReader declares a
 * matching read method for each type.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation.Serialization;

namespace Syrator.Foundation
{
    /// <summary>
    /// Defines a helper class for serialization.
    /// </summary>
    public interface IWriter
    {
        /// <summary>
        /// Gets the data being written.
        /// </summary>
        byte[] Buffer { get; }

        /// <summary>
        /// Gets the length of written data.
        /// </summary>
        int Length { get; }

        /// <summary>
        /// Sets the position of the write pointer.
        /// </summary>
        int Position { get; set; }

        /// <summary>
        /// Each WriteX pairs with IReader.ReadX, and each Null variant with ReadXNull, so an
        /// ISerialize type reads its data back with the methods matching the ones it wrote with.
        /// </summary>
        void WriteBoolean(bool value);
        void WriteBooleanNull(bool? value);
        void WriteByte(byte value);
        void WriteByteNull(byte? value);
        void WriteByteArray(byte[] value);
        /// <summary>
        /// Writes count bytes of value starting at index, with the given WriteOptions.
        /// </summary>
        void WriteByteArray(byte[] value, int index, int count, WriteOptions options);
        void WriteByteArrayNull(byte[] value);
        void WriteChar(char value);
        void WriteDateTime(DateTime value);
        void WriteDateTimeNull(DateTime? value);
        void WriteDateTimeOffset(DateTimeOffset value);
        void WriteDateTimeOffsetNull(DateTimeOffset? value);
        void WriteDecimal(decimal value);
        void WriteDecimalNull(decimal? value);
        void WriteDouble(double value);
        void WriteDoubleNull(double? value);
        /// <summary>
        /// Exceptions have their own pair of write methods, read back by ReadException and
        /// ReadExceptionNull.
        /// </summary>
        void WriteException(Exception value);
        void WriteExceptionNull(Exception value);
        void WriteGuid(Guid value);
        void WriteGuidNull(Guid? value);
        void WriteInt16(short value);
        void WriteInt16Null(short? value);
        void WriteInt32(int value);
        void WriteInt32Null(int? value);
        void WriteInt64(long value);
        void WriteInt64Null(long? value);
        /// <summary>
        /// WriteObjectList accepts a List of any one ISerialize type and pairs with
        /// IReader.ReadObjectList.
        /// </summary>
        void WriteObject(ISerialize value);
        void WriteObjectList<T>(List<T> values) where T : ISerialize;
        void WriteObjectNull(ISerialize value);
        void WriteSByte(sbyte value);
        void WriteSingle(float value);
        void WriteString(string value);
        void WriteStringNull(string value);
        void WriteTimeSpan(TimeSpan value);
        void WriteTimeSpanNull(TimeSpan? value);
        void WriteUInt16(ushort value);
        void WriteUInt16Null(ushort? value);
        void WriteUInt32(uint value);
        void WriteUInt32Null(uint? value);
        /// <summary>
        /// As in IReader, no Null variant exists for Char, SByte, Single or UInt64.
        /// </summary>
        void WriteUInt64(ulong value);
    }
}
