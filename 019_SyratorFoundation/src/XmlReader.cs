/*
 * Reads objects back from an XML tree in which each object is an element, its simple values are
 * attributes, and its nested objects and list items are child elements. All reads work through one
 * cursor, _element. Methods that descend into a child point the cursor at it and put the previous
 * element back when they finish, so calls must nest rather than interleave. Attribute text is
 * converted by ReadPrimitive and its nullable twin: a missing attribute or the text (null) gives
 * the caller's default, and object reads also honour a Null="true" attribute. Lists and
 * dictionaries that lack their own Read take each child element of their element as an item,
 * checking item names unless options say otherwise. Before-read, after-read and property
 * intercepts, registered per type in a static cache, are wrapped around each object read by
 * ReadObjectWithIntercept.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Syrator.Core;
using Syrator.Foundation.Serialization.Xml;
using Microsoft.Extensions.Logging;

namespace Syrator.Foundation
{
    /// <summary>
    /// Each instance holds mutable cursor, override and intercept state that every read changes and
    /// then restores, so one instance follows one nested chain of calls at a time.
    /// </summary>
    public class XmlReader : IXmlReader
    {
        #region Fields

        /// <summary>
        /// Shared by every instance. RegisterIntercept fills it, and ReadObjectWithIntercept asks
        /// it for the three intercept lists of a type, any of which may come back null.
        /// </summary>
        private static readonly InterceptCache _intercepts =
            new InterceptCache();

        /// <summary>
        /// Set only through the constructor. When false, intercept lists are still looked up and
        /// scoped per type, but no intercept is ever called.
        /// </summary>
        private readonly bool _invokeIntercepts = true;

        /// <summary>
        /// Every attribute and child lookup is made against this element. Descending methods save
        /// it, replace it and restore it.
        /// </summary>
        private XElement _element;

        /// <summary>
        /// Type whose intercepts are active for the read in progress; null outside any intercepted
        /// read.
        /// </summary>
        private Type _interceptType;

        /// <summary>
        /// Item name parked by ReadList or ReadDictionary for the duration of their read, so a list
        /// type reading itself uses the outer name instead of its own.
        /// </summary>
        private string _itemNameOverride;

        /// <summary>
        /// Options parked alongside _itemNameOverride and ORed into the options of the item read
        /// that follows.
        /// </summary>
        private XmlReadListOptions _optionsOverride;

        /// <summary>
        /// Property intercepts of _interceptType, applied to every attribute read until the
        /// intercepted read ends.
        /// </summary>
        private List<XmlSerializationIntercept> _propertyIntercepts;

        #endregion

        #region Constructors and Destructors

        public XmlReader()
        { }

        /// <summary>
        /// The parameterless constructor leaves intercepts enabled; this one lets a caller turn
        /// their invocation off for the reader's whole life.
        /// </summary>
        public XmlReader(bool invokeIntercepts)
        {
            _invokeIntercepts = invokeIntercepts;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// While ReadList or ReadDictionary has parked an item name, that name wins over the one
        /// passed in. For example, ReadList("Rows", "Row") on a list type whose Read calls
        /// ReadObjectListItems("Item", ...) checks for Row elements.
        /// </summary>
        private string GetActualItemName(string itemName)
        {
            if (_itemNameOverride != null) itemName = _itemNameOverride;
            return itemName;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Includes bookkeeping attributes such as Null or Type when the element has them;
        /// namespaces are dropped.
        /// </summary>
        public List<string> GetPropertyNames()
        {
            return _element.Attributes().Select(i => i.Name.LocalName).ToList();
        }

        /// <summary>
        /// Returns a separate reader on the first child element with that name, or null if there is
        /// none. The new reader comes from the parameterless constructor, so it invokes intercepts
        /// whatever this reader's setting is, and it starts with no active intercept type or
        /// property intercepts.
        /// </summary>
        public XmlReader GetObjectReader(string name)
        {
            var element = _element.Element(name);

            return element != null
                ? new XmlReader
                {
                    _element = element
                }
                : null;
        }

        /// <summary>
        /// Makes the parsed root the cursor, which every read dereferences, so a reader not made by
        /// GetObjectReader needs this first. Malformed text throws XmlException from
        /// XElement.Parse.
        /// </summary>
        public void Load(string xml)
        {
            _element = XElement.Parse(xml);
        }

        /// <summary>
        /// Returns default(T) without reading when the root's name differs from name, compared as a
        /// namespace-less XName. Otherwise the root is read like any named object, so a Null="true"
        /// root also yields default(T), and T's intercepts apply.
        /// </summary>
        internal T Load<T>(string name, string xml)
            where T : IXmlSerialize, new()
        {
            var element = XElement.Parse(xml);
            if (element.Name != name)
                return default(T);

            return ReadObject(element, default(T), ReadObjectCore<T>);
        }

        /// <summary>
        /// The concrete type comes from the root's Type attribute. readWithIntercept is false
        /// because ReadObjectTyped applies intercepts itself, keyed by the resolved type rather
        /// than T.
        /// </summary>
        internal T LoadTyped<T>(string name, string xml, Dictionary<string, Type> nameTypeMap) where T : IXmlSerialize
        {
            var element = XElement.Parse(xml);
            if (element.Name != name)
                return default(T);

            return ReadObject(element, default(T), () => ReadObjectTyped<T>(nameTypeMap), readWithIntercept: false);
        }

        /// <summary>
        /// bool.Parse accepts True or False in any letter case, while an empty attribute throws
        /// FormatException instead of giving the default.
        /// </summary>
        public bool ReadBoolean(string name, bool defaultValue = false)
        {
            return ReadPrimitive(name, defaultValue, bool.Parse);
        }

        public bool? ReadBooleanNull(string name, bool? defaultValue = null)
        {
            return ReadPrimitiveNull(name, defaultValue, i => bool.Parse(i));
        }

        public byte ReadByte(string name, byte defaultValue)
        {
            return ReadPrimitive(name, defaultValue, byte.Parse);
        }

        public byte? ReadByteNull(string name, byte? defaultValue = null)
        {
            return ReadPrimitiveNull(name, defaultValue,
                i => byte.Parse(i));
        }

        public byte[] ReadByteArray(string name)
        {
            return ReadByteArray(name, null);
        }

        /// <summary>
        /// Empty text gives null, not defaultValue or an empty array; any other text must be
        /// Base64.
        /// </summary>
        public byte[] ReadByteArray(string name, byte[] defaultValue)
        {
            return ReadPrimitive(name, defaultValue,
                s => s == string.Empty
                    ? null
                    : Convert.FromBase64String(s));
        }

        /// <summary>
        /// Only the first character is kept, and empty text gives char.MinValue.
        /// </summary>
        public char ReadChar(string name, char defaultValue)
        {
            return ReadPrimitive(name, defaultValue,
                s => s == string.Empty
                    ? char.MinValue
                    : s[0]);
        }

        /// <summary>
        /// Calls the action once per child element, in document order, with the cursor on that
        /// child, so the action reads it with the ordinary Read methods. Afterward the cursor is
        /// put back on the parent.
        /// </summary>
        public void ReadChildren(Action<string> readChildAction)
        {
            var currentElement = _element;

            foreach (var childElement in _element.Elements())
            {
                _element = childElement;
                readChildAction(_element.Name.LocalName);
            }

            _element = currentElement;
        }

        public DateTime ReadDate(string name, DateTime defaultValue)
        {
            return ReadDateTime(name, "yyyy'-'MM'-'dd", defaultValue);
        }

        public DateTime ReadDateTime(string name, DateTime defaultValue)
        {
            return ReadDateTime(name, "yyyy'-'MM'-'dd HH':'mm':'ssK", defaultValue);
        }

        /// <summary>
        /// Shared date parser. Empty text gives DateTime.MinValue, and other text must match format
        /// exactly under the invariant culture. AdjustToUniversal converts a value with an offset
        /// or Z to UTC, so "10:00:00+02:00" with ReadTime's format becomes 08:00 UTC.
        /// </summary>
        private DateTime ReadDateTime(string name, string format, DateTime defaultValue)
        {
            return ReadPrimitive(name, defaultValue,
                s => s == string.Empty
                    ? DateTime.MinValue
                    : DateTime.ParseExact(s,
                        format,
                        DateTimeFormatInfo.InvariantInfo,
                        DateTimeStyles.AdjustToUniversal));
        }

        public TList ReadDateTimeList<TList>(string listName, string itemName, TList defaultValue,
            XmlReadListOptions options = XmlReadListOptions.None) where TList : IList<DateTime>, new()
        {
            return ReadPrimitiveList<TList, DateTime>(listName, itemName, defaultValue, ReadDateTime, options);
        }

        /// <summary>
        /// Unlike ReadDateTime, empty text gives null here, not DateTime.MinValue.
        /// </summary>
        public DateTime? ReadDateTimeNull(string name, DateTime? defaultValue)
        {
            return ReadPrimitiveNull(name, defaultValue,
                i =>
                    i == string.Empty
                        ? null
                        : (DateTime?)DateTime.ParseExact(i,
                            "yyyy'-'MM'-'dd HH':'mm':'ssK",
                            DateTimeFormatInfo.InvariantInfo,
                            DateTimeStyles.AdjustToUniversal));
        }

        /// <summary>
        /// The format needs both a K specifier and a space-separated zzz offset. No
        /// AdjustToUniversal is passed, so the parsed offset is kept.
        /// </summary>
        public DateTimeOffset ReadDateTimeOffset(string name, DateTimeOffset defaultValue)
        {
            return ReadPrimitive(name, defaultValue,
                s => s == string.Empty
                    ? DateTimeOffset.MinValue
                    : DateTimeOffset.ParseExact(s,
                        "yyyy'-'MM'-'dd HH':'mm':'ssK zzz",
                        DateTimeFormatInfo.InvariantInfo));
        }

        /// <summary>
        /// decimal.Parse and the other numeric Parse calls here use the current thread culture,
        /// while the date readers use the invariant one, so numeric text must match the reading
        /// thread's number format.
        /// </summary>
        public decimal ReadDecimal(string name, decimal defaultValue)
        {
            return ReadPrimitive(name, defaultValue, decimal.Parse);
        }

        public decimal? ReadDecimalNull(string name, decimal? defaultValue = null)
        {
            return ReadPrimitiveNull(name, defaultValue,
                i => decimal.Parse(i));
        }

        /// <summary>
        /// Same protocol as ReadList, for dictionaries. The item name and options are parked in the
        /// override fields during the read, so a dictionary type implementing IXmlSerialize sees
        /// them from its own item-reading call. A dictionary type without its own Read is filled
        /// here from the child elements.
        /// </summary>
        private TDictionary ReadDictionary<TDictionary, TKey, TValue>(string dictionaryName, string itemName,
            TDictionary defaultValue, Func<KeyValuePair<TKey, TValue>> readItemFunc, XmlReadListOptions options)
            where TDictionary : IDictionary<TKey, TValue>, new() where TValue : IXmlSerialize
        {
            _itemNameOverride = itemName;
            _optionsOverride = options;
            var list = ReadObject(dictionaryName,
                defaultValue,
                () =>
                {
                    TDictionary value = ReadObjectCore<TDictionary>();
                    if (!(value is IXmlSerialize))
                        ReadDictionaryItems(itemName, value, readItemFunc, options);
                    return value;
                });
            // Cleared even when the dictionary element was absent or Null and the default came
            // back.
            _itemNameOverride = null;
            _optionsOverride = XmlReadListOptions.None;
            return list;
        }

        private void ReadDictionaryItems<TKey, TValue>(string itemName, IDictionary<TKey, TValue> value,
            Func<KeyValuePair<TKey, TValue>> readItemFunc, XmlReadListOptions options)
        {
            itemName = GetActualItemName(itemName);

            var currentElement = _element;

            // Options from an enclosing ReadDictionary join the caller's, so
            // IgnoreItemNameMismatches set at either level turns off the name check.
            options |= _optionsOverride;

            var checkItemElements = (options & XmlReadListOptions.IgnoreItemNameMismatches) !=
                                    XmlReadListOptions.IgnoreItemNameMismatches;
            // Cleared while items are read so a list or dictionary nested in an item does not
            // inherit the outer item name; restored after the loop.
            var savedItemNameOverride = _itemNameOverride;
            _itemNameOverride = null;

            foreach (var element in _element.Elements())
            {
                // With checking on, the first child not named itemName aborts the read with
                // InvalidElementException, leaving the items already added in place. With checking
                // off, every child is an item whatever its name.
                if (checkItemElements && element.Name != itemName)
                {
                    throw new InvalidElementException(element.Name.LocalName);
                }

                _element = element;
                // The key comes from the item read just before it. What a repeated key does is up
                // to the dictionary's own Add.
                value.Add(readItemFunc());
            }

            _itemNameOverride = savedItemNameOverride;
            _element = currentElement;
        }

        public double ReadDouble(string name, double defaultValue)
        {
            return ReadPrimitive(name, defaultValue, double.Parse);
        }

        public T ReadEnum<T>(string name, T defaultValue)
        {
            return ReadEnum(name, null, defaultValue);
        }

        /// <summary>
        /// A nameEnumMap entry wins over the enum's own names. Unmapped text goes to Enum.Parse
        /// with case ignored, which also accepts numeric text and throws if T is not an enum type
        /// or nothing matches.
        /// </summary>
        public T ReadEnum<T>(string name, IDictionary<string, T> nameEnumMap, T defaultValue)
        {
            return ReadPrimitive(name, defaultValue,
                s =>
                {
                    T value;
                    if (nameEnumMap == null || !nameEnumMap.TryGetValue(s, out value))
                    {
                        value = (T)Enum.Parse(typeof(T), s, true);
                    }
                    return value;
                });
        }

        public T? ReadEnumNull<T>(string name, T? defaultValue = null)
            where T : struct
        {
            return ReadEnumNull(name, null, defaultValue);
        }

        /// <summary>
        /// Map values are nullable, so a map entry can turn a given name into null.
        /// </summary>
        public T? ReadEnumNull<T>(string name, IDictionary<string, T?> nameEnumMap, T? defaultValue)
            where T : struct
        {
            return ReadPrimitiveNull(name, defaultValue,
                s =>
                {
                    T? value;
                    if (nameEnumMap == null || !nameEnumMap.TryGetValue(s, out value))
                    {
                        value = (T?)Enum.Parse(typeof(T), s, true);
                    }
                    return value;
                });
        }

        /// <summary>
        /// Empty text gives Guid.Empty rather than the default.
        /// </summary>
        public Guid ReadGuid(string name, Guid defaultValue = default)
        {
            return ReadPrimitive(name, defaultValue,
                s => s == string.Empty
                    ? Guid.Empty
                    : new Guid(s));
        }

        public TList ReadGuidList<TList>(string listName, string itemName, TList defaultValue,
            XmlReadListOptions options = XmlReadListOptions.None) where TList : IList<Guid>, new()
        {
            return ReadPrimitiveList<TList, Guid>(listName, itemName, defaultValue, ReadGuid, options);
        }

        /// <summary>
        /// When this runs inside a list type's Read called from ReadList, the outer item name and
        /// options replace or join the ones given here through the override fields.
        /// </summary>
        public void ReadGuidListItems(string itemName, IList<Guid> value, XmlReadListOptions options = XmlReadListOptions.None)
        {
            ReadPrimitiveListItems(itemName, value, ReadGuid, options);
        }

        public short ReadInt16(string name, short defaultValue)
        {
            return ReadPrimitive(name, defaultValue, short.Parse);
        }

        public short? ReadInt16Null(string name, short? defaultValue = null)
        {
            return ReadPrimitiveNull(name, defaultValue,
                i => short.Parse(i));
        }

        public int ReadInt32(string name, int defaultValue = 0)
        {
            return ReadPrimitive(name, defaultValue, int.Parse);
        }

        public int? ReadInt32Null(string name, int? defaultValue = null)
        {
            return ReadPrimitiveNull(name, defaultValue,
                i => int.Parse(i));
        }

        public TList ReadInt32List<TList>(string listName, string itemName, TList defaultValue = default,
            XmlReadListOptions options = XmlReadListOptions.None) where TList : IList<int>, new()
        {
            return ReadPrimitiveList<TList, int>(listName, itemName, defaultValue, ReadInt32, options);
        }

        public void ReadInt32ListItems(string itemName, IList<int> value, XmlReadListOptions options = XmlReadListOptions.None)
        {
            ReadPrimitiveListItems(itemName, value, ReadInt32, options);
        }

        public long ReadInt64(string name, long defaultValue)
        {
            return ReadPrimitive(name, defaultValue, long.Parse);
        }

        public TList ReadInt64List<TList>(string listName, string itemName, TList defaultValue,
            XmlReadListOptions options = XmlReadListOptions.None) where TList : IList<long>, new()
        {
            return ReadPrimitiveList<TList, long>(listName, itemName, defaultValue, ReadInt64, options);
        }

        public void ReadInt64ListItems(string itemName, IList<long> value, XmlReadListOptions options = XmlReadListOptions.None)
        {
            ReadPrimitiveListItems(itemName, value, ReadInt64, options);
        }

        /// <summary>
        /// Absent element or Null="true" gives defaultValue. Otherwise a new TList is created,
        /// filled by its own Read if it implements IXmlSerialize, and otherwise filled with one
        /// item per child element through readItemFunc, all inside TList's intercepts.
        /// </summary>
        internal TList ReadList<TList, TItem>(string listName, string itemName, TList defaultValue,
            Func<TItem> readItemFunc, XmlReadListOptions options) where TList : IList<TItem>, new()
        {
            _itemNameOverride = itemName;
            _optionsOverride = options;
            var list = ReadObject(listName,
                defaultValue,
                () =>
                {
                    TList value = ReadObjectCore<TList>();
                    // ReadListItems runs only for list types without their own Read; a
                    // self-reading list gets only what its Read adds.
                    if (!(value is IXmlSerialize))
                        ReadListItems(itemName, value, readItemFunc, options);
                    return value;
                });
            _itemNameOverride = null;
            _optionsOverride = XmlReadListOptions.None;
            return list;
        }

        /// <summary>
        /// Mirrors ReadDictionaryItems. For example, with itemName Row and children Row, Row, Note,
        /// two items are added and then Note throws InvalidElementException.
        /// </summary>
        private void ReadListItems<T>(string itemName, IList<T> value, Func<T> readItemFunc, XmlReadListOptions options)
        {
            itemName = GetActualItemName(itemName);

            var currentElement = _element;

            options |= _optionsOverride;

            var checkItemElements = (options & XmlReadListOptions.IgnoreItemNameMismatches) !=
                                    XmlReadListOptions.IgnoreItemNameMismatches;
            var savedItemNameOverride = _itemNameOverride;
            _itemNameOverride = null;

            foreach (var element in _element.Elements())
            {
                if (checkItemElements && element.Name != itemName)
                {
                    throw new InvalidElementException(element.Name.LocalName);
                }

                _element = element;
                value.Add(readItemFunc());
            }

            _itemNameOverride = savedItemNameOverride;
            _element = currentElement;
        }

        /// <summary>
        /// Reads the current element itself, with no child lookup, Null check or default. A new T
        /// is filled through IXmlSerialize if it has it, with T's intercepts around it.
        /// </summary>
        public T ReadObject<T>() where T : new()
        {
            return ReadObjectWithIntercept(ReadObjectCore<T>);
        }

        public T ReadObject<T>(string name, T defaultValue = default) where T : IXmlSerialize, new()
        {
            return ReadObject(name, defaultValue, ReadObjectCore<T>);
        }

        /// <summary>
        /// Reads the child element name with a caller-supplied function, with intercepts for the
        /// static type T around the call.
        /// </summary>
        public T ReadObject<T>(string name, T defaultValue, Func<T> readFunc)
        {
            return ReadObjectCore(name, defaultValue, readFunc);
        }

        /// <summary>
        /// Central step for named object reads. The Null attribute is read before the intercepts
        /// switch, so property intercepts of the enclosing type, not T's, see that attribute. The
        /// cursor is restored on both branches.
        /// </summary>
        private T ReadObject<T>(XElement element, T defaultValue, Func<T> readFunc, bool readWithIntercept = true)
        {
            var savedElement = _element;

            _element = element;

            T value;
            if (ReadBoolean("Null", false))
            {
                value = defaultValue;
            }
            else
            {
                if (readWithIntercept)
                    value = ReadObjectWithIntercept(readFunc);
                else
                    value = readFunc();
            }

            _element = savedElement;

            return value;
        }

        private void ReadObject(IXmlSerialize value)
        {
            value.Read(this);
        }

        /// <summary>
        /// Without IXmlSerialize, T comes back just as constructed, which is how list and
        /// dictionary types without their own Read start out empty.
        /// </summary>
        private T ReadObjectCore<T>() where T : new()
        {
            var value = new T();
            if (value is IXmlSerialize)
                ((IXmlSerialize)value).Read(this);
            return value;
        }

        /// <summary>
        /// With no child of that name, the default comes back and neither readFunc nor any
        /// intercept runs.
        /// </summary>
        private T ReadObjectCore<T>(string name, T defaultValue, Func<T> readFunc, bool readWithIntercept = true)
        {
            var element = _element.Element(name);
            if (element == null)
                return defaultValue;

            return ReadObject(element, defaultValue, readFunc, readWithIntercept);
        }

        /// <summary>
        /// Each item runs with TValue's intercepts before keyFunc keys it; the dictionary as a
        /// whole runs with TDictionary's intercepts through ReadDictionary.
        /// </summary>
        public TDictionary ReadObjectDictionary<TDictionary, TKey, TValue>(string dictionaryName, string itemName,
            Func<TValue, TKey> keyFunc, TDictionary defaultValue = default, XmlReadListOptions options = XmlReadListOptions.None)
            where TDictionary : IDictionary<TKey, TValue>, new() where TValue : IXmlSerialize, new()
        {
            return ReadDictionary(dictionaryName, itemName, defaultValue,
                () =>
                {
                    var value = ReadObjectWithIntercept(ReadObjectCore<TValue>);
                    return new KeyValuePair<TKey, TValue>(keyFunc(value), value);
                }, options);
        }

        public void ReadObjectDictionaryItems<TKey, TValue>(string itemName, Func<TValue, TKey> keyFunc,
            IDictionary<TKey, TValue> value, XmlReadListOptions options = XmlReadListOptions.None) where TValue : IXmlSerialize, new()
        {
            ReadDictionaryItems(itemName, value,
                () =>
                {
                    var item = ReadObjectWithIntercept(ReadObjectCore<TValue>);
                    return new KeyValuePair<TKey, TValue>(keyFunc(item), item);
                }, options);
        }

        /// <summary>
        /// readWithIntercept is false so intercepts run only once, in the other overload, for the
        /// concrete type named in the XML.
        /// </summary>
        public T ReadObjectTyped<T>(string name, Dictionary<string, Type> nameTypeMap, T defaultValue)
            where T : IXmlSerialize
        {
            return ReadObjectCore(name, defaultValue, () => ReadObjectTyped<T>(nameTypeMap), readWithIntercept: false);
        }

        /// <summary>
        /// Reads the current element as the type named by its Type attribute; a name not in
        /// nameTypeMap throws InvalidDerivedTypeException. A missing Type attribute passes null to
        /// TryGetValue, which throws ArgumentNullException. The mapped type needs a public
        /// parameterless constructor for Activator.CreateInstance and must be assignable to T.
        /// </summary>
        public T ReadObjectTyped<T>(Dictionary<string, Type> nameTypeMap) where T : IXmlSerialize
        {
            var typeName = ReadString("Type");
            Type type;
            if (!nameTypeMap.TryGetValue(typeName, out type))
            {
                throw new InvalidDerivedTypeException();
            }

            var value = (T)Activator.CreateInstance(type);
            // Intercepts are looked up by the runtime type, so those registered for the derived
            // type run, not those for T.
            var result = ReadObjectWithIntercept(type, () =>
            {
                ReadObject(value);
                return value;
            });

            // The value a before-read hook produces replaces the instance created above.
            return (T)result;
        }

        public TDictionary ReadObjectTypedDictionary<TDictionary, TKey, TValue>(string dictionaryName, string itemName,
            Func<TValue, TKey> keyFunc, Dictionary<string, Type> nameTypeMap, TDictionary defaultValue,
            XmlReadListOptions options = XmlReadListOptions.None) where TDictionary : IDictionary<TKey, TValue>, new()
                where TValue : IXmlSerialize
        {
            return ReadDictionary(dictionaryName, itemName, defaultValue,
                () =>
                {
                    var value = ReadObjectTyped<TValue>(nameTypeMap);
                    return new KeyValuePair<TKey, TValue>(keyFunc(value), value);
                }, options);
        }

        public void ReadObjectTypedDictionaryItems<TKey, TValue>(string itemName, Func<TValue, TKey> keyFunc,
            Dictionary<string, Type> nameTypeMap, IDictionary<TKey, TValue> value,
            XmlReadListOptions options = XmlReadListOptions.None) where TValue : IXmlSerialize
        {
            ReadDictionaryItems(itemName, value,
                () =>
                {
                    var item = ReadObjectTyped<TValue>(nameTypeMap);
                    return new KeyValuePair<TKey, TValue>(keyFunc(item), item);
                }, options);
        }

        public TList ReadObjectList<TList, TItem>(string listName, string itemName, TList defaultValue = default,
            XmlReadListOptions options = XmlReadListOptions.None) where TList : IList<TItem>, new()
                where TItem : IXmlSerialize, new()
        {
            // Each item runs inside TItem's intercepts, apart from the TList intercepts that
            // ReadList applies to the list as a whole.
            return ReadList(listName, itemName, defaultValue, () => ReadObjectWithIntercept(ReadObjectCore<TItem>), options);
        }

        public TList ReadObjectList<TList, TItem>(string listName, string itemName, TList defaultValue,
            Func<TItem> readFunc) where TList : IList<TItem>, new()
        {
            // Without an options parameter, ReadList parks None, so item names are always checked
            // against itemName.
            return ReadList(listName, itemName, defaultValue, () => ReadObjectWithIntercept(readFunc), XmlReadListOptions.None);
        }

        /// <summary>
        /// The same read for a plain List, whose item type the caller need not name.
        /// </summary>
        public List<T> ReadObjectList<T>(string listName, string itemName, List<T> defaultValue,
            XmlReadListOptions options = XmlReadListOptions.None) where T : IXmlSerialize, new()
        {
            return ReadObjectList<List<T>, T>(listName, itemName, defaultValue, options);
        }

        public void ReadObjectListItems<T>(string itemName, IList<T> value,
            XmlReadListOptions options = XmlReadListOptions.None) where T : IXmlSerialize, new()
        {
            ReadListItems(itemName, value, () => ReadObjectWithIntercept(ReadObjectCore<T>), options);
        }

        public TList ReadObjectTypedList<TList, TItem>(string listName, string itemName,
            Dictionary<string, Type> nameTypeMap, TList defaultValue, XmlReadListOptions options = XmlReadListOptions.None)
            where TList : IList<TItem>, new() where TItem : IXmlSerialize
        {
            // Each element is resolved through its own Type attribute, so one list can hold
            // several derived types, each with its own intercepts.
            return ReadList(listName, itemName, defaultValue, () => ReadObjectTyped<TItem>(nameTypeMap), options);
        }

        public void ReadObjectTypedListItems<T>(string itemName, Dictionary<string, Type> nameTypeMap, IList<T> value,
            XmlReadListOptions options = XmlReadListOptions.None) where T : IXmlSerialize
        {
            ReadListItems(itemName, value, () => ReadObjectTyped<T>(nameTypeMap), options);
        }

        private T ReadObjectWithIntercept<T>(Func<T> readFunc)
        {
            // Intercepts are keyed by the static T, and the boxed result is cast back to T.
            return (T)ReadObjectWithIntercept(typeof(T), () => readFunc());
        }

        /// <summary>
        /// A nested read of the same type as the one being intercepted runs readFunc bare, so an
        /// intercept that calls back into the reader for its own type does not re-enter itself. A
        /// child of the same type as its parent therefore also skips intercepts. Otherwise the
        /// active type and property intercepts switch to this type's for the read and are restored
        /// afterward.
        /// </summary>
        private object ReadObjectWithIntercept(Type type, Func<object> readFunc)
        {
            if (type == _interceptType)
            {
                return readFunc();
            }

            object value = null;
            var done = false;

            List<XmlSerializationIntercept> beforeReadIntercepts;
            List<XmlSerializationIntercept> afterReadIntercepts;
            List<XmlSerializationIntercept> propertyIntercepts;
            _intercepts.Get(type,
                out beforeReadIntercepts,
                out afterReadIntercepts,
                out propertyIntercepts);

            var savedInterceptType = _interceptType;
            var savedPropertyIntercepts = _propertyIntercepts;

            _interceptType = type;
            _propertyIntercepts = propertyIntercepts;

            // The lookup and scoping above still happen when _invokeIntercepts is false; only the
            // calls are skipped.
            if (beforeReadIntercepts != null && _invokeIntercepts)
            {
                // All before-read intercepts run, with no early exit. If several return true, the
                // last one's value is kept, and any true skips readFunc.
                foreach (var intercept in beforeReadIntercepts)
                {
                    object interceptValue;
                    if (intercept.OnBeforeRead(this, out interceptValue))
                    {
                        done = true;
                        value = interceptValue;
                    }
                }
            }
            if (!done)
            {
                value = readFunc();
            }
            // After-read intercepts see the value whether it came from readFunc or from a
            // before-read intercept.
            if (afterReadIntercepts != null && _invokeIntercepts)
            {
                foreach (var intercept in afterReadIntercepts)
                {
                    intercept.OnAfterRead(value, this);
                }
            }

            _propertyIntercepts = savedPropertyIntercepts;
            _interceptType = savedInterceptType;

            return value;
        }

        /// <summary>
        /// ReadString maps a missing attribute or the text (null) to null, which becomes
        /// defaultValue. Any other text, empty included, goes to convertFunc, so converters without
        /// an empty case throw, for example int.Parse("") throwing FormatException.
        /// </summary>
        private T ReadPrimitive<T>(string name, T defaultValue, Func<string, T> convertFunc)
        {
            string str = ReadString(name);
            if (str == null)
                return defaultValue;

            return convertFunc(str);
        }

        /// <summary>
        /// Each item element holds its scalar in a Value attribute, so &lt;Item Value="5"/&gt;
        /// reads as 5 with ReadInt32. An item without Value gives default(TItem): 0, Guid.Empty, or
        /// null for strings.
        /// </summary>
        private TList ReadPrimitiveList<TList, TItem>(string listName, string itemName, TList defaultValue,
            Func<string, TItem, TItem> readValueFunc, XmlReadListOptions options) where TList : IList<TItem>, new()
        {
            return ReadList(listName, itemName, defaultValue, () => readValueFunc("Value", default(TItem)), options);
        }

        private void ReadPrimitiveListItems<T>(string itemName, IList<T> value, Func<string, T, T> readValueFunc, XmlReadListOptions options)
        {
            ReadListItems(itemName, value, () => readValueFunc("Value", default(T)), options);
        }

        /// <summary>
        /// convertFunc may itself return null, as the date and enum readers do for empty or mapped
        /// text.
        /// </summary>
        private T? ReadPrimitiveNull<T>(string name, T? defaultValue, Func<string, T?> convertFunc)
            where T : struct
        {
            string str = ReadString(name);
            if (str == null)
                return defaultValue;

            return convertFunc(str);
        }

        /// <summary>
        /// Each property intercept of the active type gets the raw text by ref in turn and may
        /// replace it, before ReadString applies its null rules.
        /// </summary>
        private string ReadPropertyWithIntercept(string name)
        {
            var value = (string)_element.Attribute(name);

            if (_propertyIntercepts != null && _invokeIntercepts)
            {
                foreach (var intercept in _propertyIntercepts)
                {
                    intercept.OnPropertyRead(name, ref value);
                }
            }

            return value;
        }

        public sbyte ReadSByte(string name, sbyte defaultValue)
        {
            return ReadPrimitive(name, defaultValue, sbyte.Parse);
        }

        public float ReadSingle(string name, float defaultValue)
        {
            return ReadPrimitive(name, defaultValue, float.Parse);
        }

        public string ReadString(string name)
        {
            return ReadString(name, null);
        }

        /// <summary>
        /// The exact text (null) always reads as defaultValue, while an empty attribute comes back
        /// as an empty string.
        /// </summary>
        public string ReadString(string name, string defaultValue)
        {
            string value = ReadPropertyWithIntercept(name);
            if (value == null || value == "(null)")
                return defaultValue;

            return value;
        }

        public TList ReadStringList<TList>(string listName, string itemName, TList defaultValue,
            XmlReadListOptions options = XmlReadListOptions.None) where TList : IList<string>, new()
        {
            // Binds ReadString(name, defaultValue), so a Value attribute that is missing or (null)
            // yields a null item.
            return ReadPrimitiveList<TList, string>(listName, itemName, defaultValue, ReadString, options);
        }

        /// <summary>
        /// The result is rebuilt on day one of year one with kind Unspecified and no fractional
        /// seconds. A missing attribute returns defaultValue's time of day on that date, and empty
        /// text gives midnight.
        /// </summary>
        public DateTime ReadTime(string name, DateTime defaultValue)
        {
            var time = ReadDateTime(name, "HH':'mm':'ssK", defaultValue);
            return new DateTime(1, 1, 1, time.Hour, time.Minute, time.Second);
        }

        public TimeSpan ReadTimeSpan(string name, TimeSpan defaultValue)
        {
            // Empty text gives TimeSpan.MinValue, not zero.
            return ReadPrimitive(name, defaultValue,
                s => s == string.Empty
                    ? TimeSpan.MinValue
                    : TimeSpan.Parse(s));
        }

        public ushort ReadUInt16(string name, ushort defaultValue)
        {
            return ReadPrimitive(name, defaultValue, ushort.Parse);
        }

        public ushort? ReadUInt16Null(string name, ushort? defaultValue)
        {
            return ReadPrimitiveNull(name, defaultValue,
                i => ushort.Parse(i));
        }

        public ulong ReadUInt64(string name, ulong defaultValue)
        {
            return ReadPrimitive(name, defaultValue, ulong.Parse);
        }

        /// <summary>
        /// Adds to the cache shared by every instance, so the intercept is not tied to any one
        /// reader.
        /// </summary>
        internal static void RegisterIntercept(XmlSerializationIntercept intercept)
        {
            _intercepts.Add(intercept);
        }
        #endregion
    }
}
