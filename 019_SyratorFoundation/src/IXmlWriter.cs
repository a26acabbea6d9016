/*
 * Declares a writer that puts named values into XML text, the write-side counterpart of
 * IXmlReader, with Save returning the text. Most scalar writes come as a pair, one without and one
 * with a defaultValue. Lists, dictionaries and objects have a wrapping form that takes a list or
 * dictionary name plus an itemName, and an Items form that takes only itemName. XmlWriteDelegate
 * has the value-writing shape bound to a writer, and XmlWriteOptions gathers combinable layout and
 * suppression flags.
 */
using System;
using System.Collections.Generic;

namespace Syrator.Foundation
{
	public interface IXmlWriter
	{
		/// <summary>
		/// Save is the only member that returns anything, so it yields the text once all the writes
		/// are done.
		/// </summary>
		string Save();

		void WriteBoolean( string name, bool value );
		/// <summary>
		/// Not every type has the default overload: WriteChar, WriteSingle and WriteUInt64 take
		/// only a value, even though ReadChar, ReadSingle and ReadUInt64 require a default.
		/// </summary>
		void WriteBoolean( string name, bool value, bool defaultValue );
		void WriteBooleanNull( string name, bool? value );
		void WriteBooleanNull( string name, bool? value, bool? defaultValue );
		void WriteByte( string name, byte value );
		void WriteByte( string name, byte value, byte defaultValue );
		void WriteByteNull( string name, byte? value );
		void WriteByteNull( string name, byte? value, byte? defaultValue );
		void WriteByteArray( string name, byte[] value );
		void WriteByteArray( string name, byte[] value, byte[] defaultValue );
		void WriteChar( string name, char value );
		void WriteDate( string name, DateTime value );
		void WriteDate( string name, DateTime value, DateTime defaultValue );
		void WriteDateTime( string name, DateTime value );
		void WriteDateTime( string name, DateTime value, DateTime defaultValue );
		void WriteDateTimeList( string listName, string itemName, IList< DateTime > value );
		void WriteDateTimeNull( string name, DateTime? value );
		void WriteDateTimeNull( string name, DateTime? value, DateTime? defaultValue );
		void WriteDateTimeOffset( string name, DateTimeOffset value );
		void WriteDateTimeOffset( string name, DateTimeOffset value, DateTimeOffset defaultValue );
		void WriteDecimal( string name, decimal value );
		void WriteDecimal( string name, decimal value, decimal defaultValue );
		void WriteDecimalNull( string name, decimal? value );
		void WriteDecimalNull( string name, decimal? value, decimal? defaultValue );
		void WriteDouble( string name, double value );
		void WriteDouble( string name, double value, double defaultValue );

		/// <summary>
		/// The enum map forms go from T to string, the reverse of the reader's string-to-T map, so
		/// text written with a map such as On to "on" reads back only with "on" mapped to On.
		/// </summary>
		void WriteEnum< T >( string name, T value ) where T : struct;
		void WriteEnum< T >( string name, T value, T defaultValue ) where T : struct;
		void WriteEnum< T >( string name, IDictionary< T, string > enumNameMap, T value ) where T : struct;
		void WriteEnumNull< T >( string name, T? value ) where T : struct;
		void WriteEnumNull< T >( string name, T? value, T? defaultValue ) where T : struct;
		void WriteEnumNull< T >( string name, IDictionary< T?, string > enumNameMap, T? value ) where T : struct;

		void WriteGuid( string name, Guid value );
		void WriteGuid( string name, Guid value, Guid defaultValue );
		void WriteGuidList( string listName, string itemName, IList< Guid > value );
		/// <summary>
		/// The Items form takes only itemName and corresponds to ReadGuidListItems on the reader.
		/// </summary>
		void WriteGuidListItems( string itemName, IList< Guid > value );
		void WriteInt16( string name, short value );
		void WriteInt16( string name, short value, short defaultValue );
		void WriteInt16Null( string name, short? value );
		void WriteInt16Null( string name, short? value, short? defaultValue );
		void WriteInt32( string name, int value );
		void WriteInt32( string name, int value, int defaultValue );
		void WriteInt32Null( string name, int? value );
		void WriteInt32Null( string name, int? value, int? defaultValue );
		void WriteInt32List( string listName, string itemName, IList< int > value );
		void WriteInt32ListItems( string itemName, IList< int > value );
		void WriteInt64( string name, long value );
		void WriteInt64( string name, long value, long defaultValue );
		void WriteInt64List( string listName, string itemName, IList< long > value );
		void WriteInt64ListItems( string itemName, IList< long > value );

		/// <summary>
		/// Object writes require T : IXmlSerialize, so every value offers Write(IXmlWriter) for its
		/// own fields.
		/// </summary>
		void WriteObject< T >( string name, T value ) where T : IXmlSerialize;
		void WriteObject< T >( string name, T value, T defaultValue ) where T : IXmlSerialize;
		/// <summary>
		/// The reader rebuilds keys from values through keyFunc, so for a round trip each key must
		/// be derivable from its value, for example a dictionary keyed by v.Id.
		/// </summary>
		void WriteObjectDictionary< TKey, TValue >( string dictionaryName, string itemName, IDictionary< TKey, TValue > value ) where TValue : IXmlSerialize;
		void WriteObjectDictionaryItems< TKey, TValue >( string itemName, IDictionary< TKey, TValue > value ) where TValue : IXmlSerialize;
		void WriteObjectList< T >( string listName, string itemName, IList< T > value ) where T : IXmlSerialize;
		/// <summary>
		/// This overload drops the IXmlSerialize constraint and takes a writeAction that receives
		/// the writer and a T; it corresponds to the reader's readFunc overload.
		/// </summary>
		void WriteObjectList< T >( string listName, string itemName, IList< T > value, Action< IXmlWriter, T > writeAction );
		void WriteObjectListItems< T >( string itemName, IList< T > value ) where T : IXmlSerialize;
		/// <summary>
		/// Typed writes name each value by its Type through typeNameMap, while the reader maps
		/// names back through nameTypeMap; for example, typeof(Circle) to "circle" here needs
		/// "circle" to typeof(Circle) when reading.
		/// </summary>
		void WriteObjectTyped( Dictionary< Type, string > typeNameMap, IXmlSerialize value );
		void WriteObjectTyped( string name, Dictionary< Type, string > typeNameMap, IXmlSerialize value );
		void WriteObjectTypedDictionary< TKey, TValue >( string dictionaryName, string itemName, Dictionary< Type, string > typeNameMap, IDictionary< TKey, TValue > value ) where TValue : IXmlSerialize;
		void WriteObjectTypedDictionaryItems< TKey, TValue >( string itemName, Dictionary< Type, string > typeNameMap, IDictionary< TKey, TValue > value ) where TValue : IXmlSerialize;
		void WriteObjectTypedList< T >( string listName, string itemName, Dictionary< Type, string > typeNameMap, IList< T > value ) where T : IXmlSerialize;
		void WriteObjectTypedListItems< T >( string itemName, Dictionary< Type, string > typeNameMap, IList< T > value ) where T : IXmlSerialize;
		void WriteSByte( string name, sbyte value );
		void WriteSByte( string name, sbyte value, sbyte defaultValue );
		void WriteSingle( string name, float value );
		void WriteString( string name, string value );
		void WriteString( string name, string value, string defaultValue );
		void WriteStringList( string listName, string itemName, IList< string > value );
		void WriteTime( string name, DateTime value );
		void WriteTime( string name, DateTime value, DateTime defaultValue );
		void WriteTimeSpan( string name, TimeSpan value );
		void WriteTimeSpan( string name, TimeSpan value, TimeSpan defaultValue );
		void WriteUInt16( string name, ushort value );
		void WriteUInt16( string name, ushort value, ushort defaultValue );
		void WriteUInt16Null( string name, ushort? value );
		void WriteUInt16Null( string name, ushort? value, ushort? defaultValue );
		void WriteUInt64( string name, ulong value );
	}

	/// <summary>
	/// Has the value-writing shape with the writer passed first; for example, (w, n, v) =&gt;
	/// w.WriteInt32(n, v) fits XmlWriteDelegate&lt;int&gt;.
	/// </summary>
	public delegate void XmlWriteDelegate< T >( IXmlWriter writer, string name, T value );

	/// <summary>
	/// Each value is a distinct power of two, so the options combine with |, for example Format |
	/// SuppressNullStrings | SuppressEmptyStrings gives 0x7; Optimized is its own bit 0x1000 and
	/// sets none of the Suppress bits.
	/// </summary>
	[Flags]
	public enum XmlWriteOptions
	{
		None                     = 0x00000000,
		Format                   = 0x00000001,
		SuppressNullStrings      = 0x00000002,
		SuppressEmptyStrings     = 0x00000004,
		/// <summary>
		/// The five Suppress flags sit in separate bits from 0x2 to 0x20, so any subset of them can
		/// be set.
		/// </summary>
		SuppressNullCollections  = 0x00000008,
		SuppressEmptyCollections = 0x00000010,
		SuppressNullObjects      = 0x00000020,
		/// <summary>
		/// The text is the root element's markup alone, with no XML declaration, as Save gives it.
		/// </summary>
		OuterXml                 = 0x00000040,
		/// <summary>
		/// Writes a value even where it equals the default that reading falls back to.
		/// </summary>
		WriteDefaultValues       = 0x00000080,
		/// <summary>
		/// An element with no content closes itself (the only form the writer gives it).
		/// </summary>
		AllowSelfClosing         = 0x00000100,
		/// <summary>
		/// Each start tag, each end tag and each new element begins its own line, as Format gives.
		/// </summary>
		BeginOwnLine             = 0x00000200,
		EndOwnLine               = 0x00000400,
		CreateTagOwnLine         = 0x00000800,
		/// <summary>
		/// The smallest text: no layout, and no value that equals its default.
		/// </summary>
		Optimized                = 0x00001000,
	}
}
