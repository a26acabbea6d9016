/*
 * Reads serialized values from a byte buffer for ISerialize.Read, one method per type, mirroring
 * the write methods of IWriter.
 */
using System;
using Syrator.Foundation.Messages;

namespace Syrator.Foundation
{
    /// <summary>
    /// Defines a helper class for deserialization.
    /// </summary>
    /// <seealso cref="ISerialize"/>
    public interface IReader
    {
        /// <summary>
        /// Buffer state exposed beside the read methods; Position, Length and CapacityAvailable can
        /// be set as well as read.
        /// </summary>
        int Available { get; }
        byte[] Buffer { get; }
        int Capacity { get; }
        int CapacityAvailable { get; set; }
        int Length { get; set; }
        int Position { get; set; }
        bool ReadBoolean();
        /// <summary>
        /// Methods ending in Null return nullable or reference results and pair with the matching
        /// Null methods of IWriter.
        /// </summary>
        bool? ReadBooleanNull();
        byte ReadByte();
        byte? ReadByteNull();
        char ReadChar();
        byte[] ReadByteArray();
        byte[] ReadByteArrayNull();
        DateTime ReadDateTime();
        DateTime? ReadDateTimeNull();
        DateTimeOffset ReadDateTimeOffset();
        DateTimeOffset? ReadDateTimeOffsetNull();
        decimal ReadDecimal();
        decimal? ReadDecimalNull();
        double ReadDouble();
        double? ReadDoubleNull();
        Exception ReadException();
        Exception ReadExceptionNull();
        Guid ReadGuid();
        Guid? ReadGuidNull();
        short ReadInt16();
        short? ReadInt16Null();
        int ReadInt32();
        int? ReadInt32Null();
        long ReadInt64();
        long? ReadInt64Null();
        /// <summary>
        /// T must have a parameterless constructor and implement ISerialize; ReadObjectNull also
        /// requires T to be a class.
        /// </summary>
        T ReadObject<T>() where T : ISerialize, new();
        System.Collections.Generic.List<T> ReadObjectList<T>() where T : ISerialize, new();
        T ReadObjectNull<T>() where T : class, ISerialize, new();
        sbyte ReadSByte();
        float ReadSingle();
        string ReadString();
        string ReadStringNull();
        TimeSpan ReadTimeSpan();
        TimeSpan? ReadTimeSpanNull();
        ushort ReadUInt16();
        ushort? ReadUInt16Null();
        uint ReadUInt32();
        uint? ReadUInt32Null();
        /// <summary>
        /// No Null variant is declared for Char, SByte, Single or UInt64.
        /// </summary>
        ulong ReadUInt64();
    }
}
