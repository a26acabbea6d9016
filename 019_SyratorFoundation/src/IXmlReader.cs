/*
 * Declares a reader that takes named values out of XML content, with one method per value type, so
 * that an IXmlSerialize type can restore its fields by name. Scalar reads take a name and usually
 * a default of the same type. List, dictionary and object reads build nested structures, while the
 * Items variants fill a collection that the caller already holds. XmlReadDelegate has the same
 * name-and-default shape bound to a reader, and XmlReadListOptions adjusts how lists are read.
 */
using System;
using System.Collections.Generic;

namespace Syrator.Foundation
{
	public interface IXmlReader
	{
		/// <summary>
		/// Returns the names as a List of strings; nothing here fixes their order.
		/// </summary>
		List< string > GetPropertyNames();

		/// <summary>
		/// Some scalar reads make the default optional (false here, null for the nullable forms, 0
		/// for ReadInt32), while others such as ReadByte, ReadInt16 and ReadChar require the caller
		/// to pass one.
		/// </summary>
		bool               ReadBoolean( string name, bool          defaultValue = false );
		bool?              ReadBooleanNull( string name, bool?     defaultValue = null );
		byte               ReadByte( string name, byte             defaultValue );
		byte?              ReadByteNull( string name, byte?        defaultValue = null );
		/// <summary>
		/// Comes in two overloads, one taking only the name and one adding a byte[] default;
		/// ReadString has the same pair.
		/// </summary>
		byte[]             ReadByteArray( string name );
		byte[]             ReadByteArray( string name, byte[]      defaultValue );
		char               ReadChar( string name, char             defaultValue );
		/// <summary>
		/// Returns no value and instead drives reading through a callback that takes one string, so
		/// the caller decides what to read as the reader goes.
		/// </summary>
		void               ReadChildren( Action< string > readChildAction );
		DateTime           ReadDate( string name, DateTime         defaultValue );
		DateTime           ReadDateTime( string name, DateTime     defaultValue );
		/// <summary>
		/// List reads take a listName and an itemName, and TList must have a parameterless
		/// constructor so that the reader can create one, for example a List&lt;DateTime&gt;.
		/// </summary>
		TList              ReadDateTimeList< TList >( string listName, string itemName, TList defaultValue, XmlReadListOptions options = XmlReadListOptions.None ) where TList : IList< DateTime >, new();
		DateTime?          ReadDateTimeNull( string name, DateTime? defaultValue );
		DateTimeOffset     ReadDateTimeOffset( string name, DateTimeOffset defaultValue );
		decimal            ReadDecimal( string name, decimal       defaultValue );
		decimal?           ReadDecimalNull( string name, decimal?  defaultValue = null );
		double             ReadDouble( string name, double         defaultValue );

		/// <summary>
		/// One enum form takes only a default; the other adds a map from string to T, so the text
		/// need not match the member names, for example "on" mapping to a member On.
		/// </summary>
		T        ReadEnum< T >( string name, T     defaultValue );
		T        ReadEnum< T >( string name, IDictionary< string, T     > nameEnumMap, T defaultValue );
		/// <summary>
		/// The nullable forms constrain T to struct, since T? must then be a nullable value type.
		/// </summary>
		T?       ReadEnumNull< T >( string name, T? defaultValue = null ) where T : struct;
		T?       ReadEnumNull< T >( string name, IDictionary< string, T?  > nameEnumMap, T? defaultValue ) where T : struct;

		Guid               ReadGuid( string name, Guid defaultValue = default );
		TList              ReadGuidList< TList >( string listName, string itemName, TList defaultValue, XmlReadListOptions options = XmlReadListOptions.None ) where TList : IList< Guid >, new();
		/// <summary>
		/// The Items variants return void and take the caller's list as value, so the items read go
		/// into that list; ReadGuidList instead returns a TList that it creates.
		/// </summary>
		void               ReadGuidListItems( string itemName, IList< Guid > value, XmlReadListOptions options = XmlReadListOptions.None );
		short              ReadInt16( string name, short      defaultValue );
		short?             ReadInt16Null( string name, short? defaultValue = null );
		int                ReadInt32( string name, int        defaultValue = 0 );
		int?               ReadInt32Null( string name, int?   defaultValue = null );
		/// <summary>
		/// Unlike the other value-list reads, this one makes defaultValue optional, and
		/// default(TList) is null when TList is a class such as List&lt;int&gt;.
		/// </summary>
		TList              ReadInt32List< TList >( string listName, string itemName, TList defaultValue = default, XmlReadListOptions options = XmlReadListOptions.None ) where TList : IList< int >, new();
		void               ReadInt32ListItems( string itemName, IList< int > value, XmlReadListOptions options = XmlReadListOptions.None );
		long               ReadInt64( string name, long defaultValue );
		TList              ReadInt64List< TList >( string listName, string itemName, TList defaultValue, XmlReadListOptions options = XmlReadListOptions.None ) where TList : IList< long >, new();
		void               ReadInt64ListItems( string itemName, IList< long > value, XmlReadListOptions options = XmlReadListOptions.None );

		/// <summary>
		/// The no-name form needs only new(). The named form below needs T to be an IXmlSerialize
		/// that can be constructed, and the readFunc form puts no constraint on T because the
		/// caller's function yields the value.
		/// </summary>
		T       ReadObject< T >() where T : new();
		T       ReadObject< T >( string name, T defaultValue = default) where T : IXmlSerialize, new();
		T       ReadObject< T >( string name, T defaultValue, Func< T > readFunc );
		/// <summary>
		/// No key type is read, so each key comes from its value through keyFunc, for example v
		/// =&gt; v.Id keys every item by its Id.
		/// </summary>
		TDictionary ReadObjectDictionary< TDictionary, TKey, TValue >( string dictionaryName, string itemName, Func< TValue, TKey > keyFunc, TDictionary defaultValue = default, XmlReadListOptions options = XmlReadListOptions.None ) where TDictionary : IDictionary< TKey, TValue >, new() where TValue : IXmlSerialize, new();
		void ReadObjectDictionaryItems< TKey, TValue >( string itemName, Func< TValue, TKey > keyFunc, IDictionary< TKey, TValue > value, XmlReadListOptions options = XmlReadListOptions.None ) where TValue : IXmlSerialize, new();
		/// <summary>
		/// Typed reads map a string to a Type through nameTypeMap, so the concrete class of each
		/// object comes from the map and not from T; for that reason T needs no new() here.
		/// </summary>
		T       ReadObjectTyped< T >( Dictionary< string, Type > nameTypeMap ) where T : IXmlSerialize;
		T       ReadObjectTyped< T >( string name, Dictionary< string, Type > nameTypeMap, T defaultValue ) where T : IXmlSerialize;
		TDictionary ReadObjectTypedDictionary< TDictionary, TKey, TValue >( string dictionaryName, string itemName, Func< TValue, TKey > keyFunc, Dictionary< string, Type > nameTypeMap, TDictionary defaultValue, XmlReadListOptions options = XmlReadListOptions.None ) where TDictionary : IDictionary< TKey, TValue >, new() where TValue : IXmlSerialize;
		void ReadObjectTypedDictionaryItems< TKey, TValue >( string itemName, Func< TValue, TKey > keyFunc, Dictionary< string, Type > nameTypeMap, IDictionary< TKey, TValue > value, XmlReadListOptions options = XmlReadListOptions.None ) where TValue : IXmlSerialize;
		TList   ReadObjectList< TList, TItem >( string listName, string itemName, TList defaultValue = default, XmlReadListOptions options = XmlReadListOptions.None ) where TList : IList< TItem >, new() where TItem : IXmlSerialize, new();
		/// <summary>
		/// This overload drops both the IXmlSerialize constraint on TItem and the options
		/// parameter.
		/// </summary>
		TList   ReadObjectList< TList, TItem >( string listName, string itemName, TList defaultValue, Func< TItem > readFunc ) where TList : IList< TItem >, new();
		/// <summary>
		/// A shortcut that fixes the list type to List&lt;T&gt;, so the caller gives only T.
		/// </summary>
		List< T > ReadObjectList< T >( string listName, string itemName, List< T > defaultValue, XmlReadListOptions options = XmlReadListOptions.None ) where T : IXmlSerialize, new();
		void    ReadObjectListItems< T >( string itemName, IList< T > value, XmlReadListOptions options = XmlReadListOptions.None ) where T : IXmlSerialize, new();
		TList   ReadObjectTypedList< TList, TItem >( string listName, string itemName, Dictionary< string, Type > nameTypeMap, TList defaultValue, XmlReadListOptions options = XmlReadListOptions.None ) where TList : IList< TItem >, new() where TItem : IXmlSerialize;
		void    ReadObjectTypedListItems< T >( string itemName, Dictionary< string, Type > nameTypeMap, IList< T > value, XmlReadListOptions options = XmlReadListOptions.None ) where T : IXmlSerialize;
		sbyte              ReadSByte( string name, sbyte     defaultValue );
		float              ReadSingle( string name, float    defaultValue );
		string             ReadString( string name );
		string             ReadString( string name, string   defaultValue );
		TList              ReadStringList< TList >( string listName, string itemName, TList defaultValue, XmlReadListOptions options = XmlReadListOptions.None ) where TList : IList< string >, new();
		DateTime           ReadTime( string name, DateTime   defaultValue );
		TimeSpan           ReadTimeSpan( string name, TimeSpan defaultValue );
		ushort             ReadUInt16( string name, ushort   defaultValue );
		ushort?            ReadUInt16Null( string name, ushort? defaultValue );
		ulong              ReadUInt64( string name, ulong    defaultValue );
	}

	/// <summary>
	/// Matches the name-and-default shape of the scalar reads, with the reader passed first; for
	/// example, (r, n, d) =&gt; r.ReadInt32(n, d) fits XmlReadDelegate&lt;int&gt;.
	/// </summary>
	public delegate T XmlReadDelegate< T >( IXmlReader reader, string name, T defaultValue );

	/// <summary>
	/// The flag values are powers of two and combine with |, and None is 0.
	/// </summary>
	[Flags]
	public enum XmlReadListOptions
	{
		None = 0x00000000,
		IgnoreItemNameMismatches = 0x00000001,
	}
}
