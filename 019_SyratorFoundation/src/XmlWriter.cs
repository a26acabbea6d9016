/*
 * Builds an XElement tree for objects implementing IXmlSerialize and turns it into a string with
 * Save. The writer keeps a current element: primitive writers set attributes on it, while
 * WriteElement adds a child, makes it current for the length of a callback and then restores the
 * parent, so nested objects and lists become nested elements. XmlWriteOptions decide whether
 * default values, nulls and empty collections are left out, and whether Save formats the output.
 * Item names for lists and dictionaries come from the caller but can be replaced for one container
 * through _itemNameOverride.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Syrator.Foundation
{
    /// <summary>
    /// Writes the form that XmlReader reads: values are attributes of the current element, objects and lists
    /// are child elements, a null object is an element with Null="true", a null value is the text "(null)" and
    /// list items of a primitive type keep their value in a "Value" attribute.
    /// </summary>
    public class XmlWriter : IXmlWriter
    {
        #region Fields

        /// <summary>
        /// Flags fixed at construction and read only through HasOption and Save.
        /// </summary>
        private readonly XmlWriteOptions _options;

        /// <summary>
        /// Where attributes currently go. It starts as the root and is swapped only inside
        /// WriteElement.
        /// </summary>
        private XElement _element;

        /// <summary>
        /// Set by WriteList and WriteDictionary before they write the container, so that a container
        /// implementing IXmlSerialize that calls the ...Items methods from its own Write uses the caller's item
        /// name, as XmlReader does when reading it.
        /// </summary>
        private string _itemNameOverride;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// The name becomes the root element; WriteRoot and WriteRootTyped put their attributes
        /// directly on it.
        /// </summary>
        public XmlWriter(string name, XmlWriteOptions options = XmlWriteOptions.None)
        {
            _element = new XElement(name);
            _options = options;
        }

        #endregion

        #region Private Methods

        private bool HasOption(XmlWriteOptions option)
        {
            // True only when every bit of option is set, so passing a combination of flags asks
            // for all of them.
            return (_options & option) == option;
        }

        private string GetActualItemName(string itemName)
        {
            // The override replaces whatever item name the caller passed, including one chosen
            // inside a container's own Write.
            if (_itemNameOverride != null) itemName = _itemNameOverride;
            return itemName;
        }

        private static string FormatDateTime(DateTime value, string format)
        {
            // Invariant formatting makes the text the same on every machine. "K" adds the offset
            // for local times, "Z" for UTC, and nothing for an unspecified kind.
            return value.ToString(format, DateTimeFormatInfo.InvariantInfo);
        }

        private void WritePrimitive<T>(string name, T value, T defaultValue, Func<T, string> convertFunc)
        {
            // Unless WriteDefaultValues is set, a value equal to its default writes no attribute;
            // for example WriteInt32("Count", 0, 0) adds nothing. The reader must therefore supply
            // the same default.
            if (!HasOption(XmlWriteOptions.WriteDefaultValues) && EqualityComparer<T>.Default.Equals(value, defaultValue))
                return;

            WriteAttribute(name, convertFunc(value));
        }

        private void WritePrimitiveNull<T>(string name, T? value, Func<T, string> convertFunc) where T : struct
        {
            // A null nullable is written as the text "(null)", not left out.
            WriteAttribute(name, value.HasValue ? convertFunc(value.Value) : "(null)");
        }

        private void WritePrimitiveNull<T>(string name, T? value, T? defaultValue, Func<T, string> convertFunc) where T : struct
        {
            // The comparison is on the nullable itself, so null equals a null default and a value
            // equals the same value. Only a mismatch, or WriteDefaultValues, reaches the write.
            if (!HasOption(XmlWriteOptions.WriteDefaultValues) && EqualityComparer<T?>.Default.Equals(value, defaultValue))
                return;

            WritePrimitiveNull(name, value, convertFunc);
        }

        private void WriteAttribute(string name, string value)
        {
            // SetAttributeValue replaces an existing attribute of the same name, so writing a name
            // twice keeps the last value; a null value removes the attribute.
            _element.SetAttributeValue(name, value);
        }

        /// <summary>
        /// Writes a child element and runs writeAction with it as the current element.
        /// </summary>
        private void WriteElement(string name, Action writeAction)
        {
            var element = new XElement(name);
            // The child is attached before writeAction runs, so it stays in the tree even when the
            // action writes nothing.
            _element.Add(element);

            // Saving and restoring _element lets writes nest to any depth; once writeAction
            // returns, later attributes go to the parent again.
            var savedElement = _element;
            _element = element;
            writeAction();
            _element = savedElement;
        }

        private bool WriteNullObject(string name, object value)
        {
            // Returns true whenever value is null so the caller stops, whether or not
            // SuppressNullObjects kept the Null="true" element from being written.
            if (value != null)
                return false;

            if (!HasOption(XmlWriteOptions.SuppressNullObjects))
                WriteElement(name, () => WriteAttribute("Null", "true"));
            return true;
        }

        private bool WriteNullOrEmptyCollection(string name, System.Collections.IEnumerable value)
        {
            // Null writes a Null="true" element unless SuppressNullCollections is set; either way
            // the caller writes nothing more.
            if (value == null)
            {
                if (!HasOption(XmlWriteOptions.SuppressNullCollections))
                    WriteElement(name, () => WriteAttribute("Null", "true"));
                return true;
            }

            // An empty collection is dropped only under SuppressEmptyCollections. Otherwise it
            // falls through and gets an empty container element.
            if (!value.GetEnumerator().MoveNext() && HasOption(XmlWriteOptions.SuppressEmptyCollections))
                return true;

            return false;
        }

        private void WriteItems<T>(string itemName, IEnumerable<T> value, Action<T> writeItemAction)
        {
            // An override set by WriteList or WriteDictionary wins over the given name for every
            // item of this call.
            itemName = GetActualItemName(itemName);

            var savedItemNameOverride = _itemNameOverride;
            // Cleared while items are written, so nested lists inside an item keep their own item names.
            _itemNameOverride = null;

            // Each item gets its own child element. The lambda captures the foreach variable,
            // which C# gives a fresh copy per iteration.
            foreach (var item in value)
            {
                WriteElement(itemName, () => writeItemAction(item));
            }

            // Restoring the saved override gives back the outer container's name for any items it
            // writes after this call.
            _itemNameOverride = savedItemNameOverride;
        }

        private void WriteObjectCore(IXmlSerialize value)
        {
            // The object writes its own members onto the current element through this writer.
            value.Write(this);
        }

        private void WriteObjectTypedCore(Dictionary<Type, string> typeNameMap, IXmlSerialize value)
        {
            string typeName;
            // Lookup is by exact runtime type, so a subclass missing from the map throws
            // InvalidDerivedTypeException even when its base type is listed.
            if (!typeNameMap.TryGetValue(value.GetType(), out typeName))
            {
                throw new InvalidDerivedTypeException();
            }

            // The Type attribute goes on the element first, followed by whatever the object
            // writes.
            WriteAttribute("Type", typeName);
            WriteObjectCore(value);
        }

        private void WritePrimitiveList<T>(string listName, string itemName, IList<T> value, Action<string, T> writeValueAction)
        {
            // Each primitive item becomes an item element with its value in a "Value" attribute.
            // For example, ints 1 and 2 in list Ids with item name Id give an Ids element holding
            // two Id elements with Value="1" and Value="2".
            WriteList(listName, itemName, i => writeValueAction("Value", i), value);
        }

        private void WritePrimitiveListItems<T>(string itemName, IList<T> value, Action<string, T> writeValueAction)
        {
            // Same shape as WritePrimitiveList, but written on the current element with no
            // wrapping list element.
            WriteItems(itemName, value, i => writeValueAction("Value", i));
        }

        private void WriteDictionary<TKey, TValue>(string dictionaryName, string itemName, IDictionary<TKey, TValue> value, Action<TValue> writeItemAction)
        {
            // A null dictionary, or an empty one when suppression is set, stops here before any
            // container element exists.
            if (WriteNullOrEmptyCollection(dictionaryName, value))
                return;

            WriteElement(dictionaryName, () =>
            {
                // A dictionary that serializes itself gets the item name through the override, so
                // ...Items calls inside its Write use it. The override is cleared afterwards.
                if (value is IXmlSerialize)
                {
                    _itemNameOverride = itemName;
                    WriteObjectCore((IXmlSerialize)value);
                    _itemNameOverride = null;
                }
                else
                {
                    // Only Values are written; keys appear nowhere in the output, and items follow
                    // the dictionary's enumeration order.
                    WriteItems(itemName, value.Values, writeItemAction);
                }
            });
        }

        #endregion

        #region Public Methods and Operators

        public string Save()
        {
            // Any of the four layout flags asks for indented output, but Optimized overrides them
            // all and forces output without formatting.
            if ((_options & (XmlWriteOptions.Format | XmlWriteOptions.BeginOwnLine | XmlWriteOptions.EndOwnLine | XmlWriteOptions.CreateTagOwnLine)) != 0 && !HasOption(XmlWriteOptions.Optimized))
                return _element.ToString(SaveOptions.None);

            return _element.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Writes value under a child element, through writeAction, the way XmlReader.ReadObject with a read
        /// function reads it back.
        /// </summary>
        internal void WriteObject(string name, object value, Action writeAction)
        {
            // A null object ends in WriteNullObject; otherwise writeAction runs with the new child
            // as the current element.
            if (WriteNullObject(name, value))
                return;

            WriteElement(name, writeAction);
        }

        /// <summary>
        /// Writes each item under an item element through writeItemAction, the way XmlReader.ReadList reads it back.
        /// </summary>
        internal void WriteList<T>(string listName, string itemName, Action<T> writeItemAction, IList<T> value)
        {
            if (WriteNullOrEmptyCollection(listName, value))
                return;

            WriteElement(listName, () =>
            {
                // As in WriteDictionary, a list that is itself IXmlSerialize writes its own
                // content, with itemName set as the override.
                if (value is IXmlSerialize)
                {
                    _itemNameOverride = itemName;
                    WriteObjectCore((IXmlSerialize)value);
                    _itemNameOverride = null;
                }
                else
                {
                    // Otherwise each item becomes an itemName child written by writeItemAction.
                    WriteItems(itemName, value, writeItemAction);
                }
            });
        }

        internal void WriteRoot(IXmlSerialize value)
        {
            // Writes on the root element itself rather than a child, so a null root becomes
            // Null="true" on the root.
            if (value == null)
                WriteAttribute("Null", "true");
            else
                WriteObjectCore(value);
        }

        internal void WriteRootTyped(Dictionary<Type, string> typeNameMap, IXmlSerialize value)
        {
            // With a non-null value, Type and members go on the root element; a null value gives
            // Null="true" with no Type.
            if (value == null)
                WriteAttribute("Null", "true");
            else
                WriteObjectTypedCore(typeNameMap, value);
        }

        public void WriteBoolean(string name, bool value)
        {
            // XmlConvert gives lowercase "true" or "false" regardless of culture.
            WriteAttribute(name, XmlConvert.ToString(value));
        }

        public void WriteBoolean(string name, bool value, bool defaultValue)
        {
            WritePrimitive(name, value, defaultValue, XmlConvert.ToString);
        }

        public void WriteBooleanNull(string name, bool? value)
        {
            // Without a default, null is always written as "(null)"; only the overloads taking a
            // default can skip it.
            WritePrimitiveNull(name, value, XmlConvert.ToString);
        }

        public void WriteBooleanNull(string name, bool? value, bool? defaultValue)
        {
            WritePrimitiveNull(name, value, defaultValue, XmlConvert.ToString);
        }

        public void WriteByte(string name, byte value)
        {
            WriteAttribute(name, value.ToString());
        }

        public void WriteByte(string name, byte value, byte defaultValue)
        {
            WritePrimitive(name, value, defaultValue, i => i.ToString());
        }

        public void WriteByteNull(string name, byte? value)
        {
            WritePrimitiveNull(name, value, i => i.ToString());
        }

        public void WriteByteNull(string name, byte? value, byte? defaultValue)
        {
            WritePrimitiveNull(name, value, defaultValue, i => i.ToString());
        }

        /// <summary>
        /// Null is written as an empty attribute, which XmlReader reads back as null.
        /// </summary>
        public void WriteByteArray(string name, byte[] value)
        {
            // An empty array also gives an empty Base64 string, so null and empty arrays are
            // written alike.
            WriteAttribute(name, value == null ? string.Empty : Convert.ToBase64String(value));
        }

        public void WriteByteArray(string name, byte[] value, byte[] defaultValue)
        {
            // Skipped when both are the same array or equal byte for byte. This overload does not
            // consult WriteDefaultValues, and a null value against a non-null default is still
            // written.
            if (ReferenceEquals(value, defaultValue) || (value != null && defaultValue != null && value.SequenceEqual(defaultValue)))
                return;

            WriteByteArray(name, value);
        }

        public void WriteChar(string name, char value)
        {
            // The '\0' character is written as an empty attribute.
            WriteAttribute(name, value == char.MinValue ? string.Empty : value.ToString());
        }

        public void WriteDate(string name, DateTime value)
        {
            // Time and offset are dropped; the quoted separators stay literal in any culture.
            WriteAttribute(name, FormatDateTime(value, "yyyy'-'MM'-'dd"));
        }

        public void WriteDate(string name, DateTime value, DateTime defaultValue)
        {
            WritePrimitive(name, value, defaultValue, i => FormatDateTime(i, "yyyy'-'MM'-'dd"));
        }

        public void WriteDateTime(string name, DateTime value)
        {
            // Date and time separated by a space, then the "K" suffix, so the value's kind decides
            // whether a zone marker follows the seconds.
            WriteAttribute(name, FormatDateTime(value, "yyyy'-'MM'-'dd HH':'mm':'ssK"));
        }

        public void WriteDateTime(string name, DateTime value, DateTime defaultValue)
        {
            WritePrimitive(name, value, defaultValue, i => FormatDateTime(i, "yyyy'-'MM'-'dd HH':'mm':'ssK"));
        }

        public void WriteDateTimeList(string listName, string itemName, IList<DateTime> value)
        {
            // List items go through WriteDateTime, so each Value keeps its time and zone suffix.
            WritePrimitiveList(listName, itemName, value, WriteDateTime);
        }

        /// <summary>
        /// Null is written as an empty attribute, which XmlReader.ReadDateTimeNull reads back as null.
        /// </summary>
        public void WriteDateTimeNull(string name, DateTime? value)
        {
            // Unlike the other nullable writers, null here becomes an empty attribute rather than
            // "(null)".
            WriteAttribute(name, value.HasValue ? FormatDateTime(value.Value, "yyyy'-'MM'-'dd HH':'mm':'ssK") : string.Empty);
        }

        public void WriteDateTimeNull(string name, DateTime? value, DateTime? defaultValue)
        {
            // Skipped when both are null or hold equal DateTimes. DateTime equality compares ticks
            // and ignores Kind, and WriteDefaultValues is not consulted.
            if (value == defaultValue)
                return;

            WriteDateTimeNull(name, value);
        }

        public void WriteDateTimeOffset(string name, DateTimeOffset value)
        {
            WriteAttribute(name, value.ToString("yyyy'-'MM'-'dd HH':'mm':'ssK zzz", DateTimeFormatInfo.InvariantInfo));
        }

        public void WriteDateTimeOffset(string name, DateTimeOffset value, DateTimeOffset defaultValue)
        {
            // DateTimeOffset equality compares the instant, so the same moment at another offset
            // counts as the default and is skipped.
            if (value == defaultValue)
                return;

            WriteDateTimeOffset(name, value);
        }

        public void WriteDecimal(string name, decimal value)
        {
            WriteAttribute(name, value.ToString());
        }

        public void WriteDecimal(string name, decimal value, decimal defaultValue)
        {
            WritePrimitive(name, value, defaultValue, i => i.ToString());
        }

        public void WriteDecimalNull(string name, decimal? value)
        {
            WritePrimitiveNull(name, value, i => i.ToString());
        }

        public void WriteDecimalNull(string name, decimal? value, decimal? defaultValue)
        {
            WritePrimitiveNull(name, value, defaultValue, i => i.ToString());
        }

        public void WriteDouble(string name, double value)
        {
            // The "R" round-trip format keeps enough digits for the text to parse back to the same
            // double.
            WriteAttribute(name, value.ToString("R"));
        }

        public void WriteDouble(string name, double value, double defaultValue)
        {
            WritePrimitive(name, value, defaultValue, i => i.ToString("R"));
        }

        public void WriteEnum<T>(string name, T value) where T : struct
        {
            // Enum ToString gives the member name. A flags value with several bits becomes a
            // comma-separated list of names, and an undefined value becomes its number.
            WriteAttribute(name, value.ToString());
        }

        public void WriteEnum<T>(string name, T value, T defaultValue) where T : struct
        {
            WritePrimitive(name, value, defaultValue, i => i.ToString());
        }

        public void WriteEnum<T>(string name, IDictionary<T, string> enumNameMap, T value) where T : struct
        {
            string text;
            // The mapped text is used when present; a missing map or an unmapped value falls back
            // to ToString.
            WriteAttribute(name, enumNameMap != null && enumNameMap.TryGetValue(value, out text) ? text : value.ToString());
        }

        public void WriteEnumNull<T>(string name, T? value) where T : struct
        {
            WritePrimitiveNull(name, value, i => i.ToString());
        }

        public void WriteEnumNull<T>(string name, T? value, T? defaultValue) where T : struct
        {
            WritePrimitiveNull(name, value, defaultValue, i => i.ToString());
        }

        public void WriteEnumNull<T>(string name, IDictionary<T?, string> enumNameMap, T? value) where T : struct
        {
            string text;
            // Map text wins when the value is found; otherwise the usual nullable writing applies.
            if (enumNameMap != null && enumNameMap.TryGetValue(value, out text))
                WriteAttribute(name, text);
            else
                WritePrimitiveNull(name, value, i => i.ToString());
        }

        public void WriteGuid(string name, Guid value)
        {
            // Guid's default format is hyphenated lowercase hex.
            WriteAttribute(name, value.ToString());
        }

        public void WriteGuid(string name, Guid value, Guid defaultValue)
        {
            WritePrimitive(name, value, defaultValue, i => i.ToString());
        }

        public void WriteGuidList(string listName, string itemName, IList<Guid> value)
        {
            WritePrimitiveList(listName, itemName, value, WriteGuid);
        }

        public void WriteGuidListItems(string itemName, IList<Guid> value)
        {
            WritePrimitiveListItems(itemName, value, WriteGuid);
        }

        public void WriteInt16(string name, short value)
        {
            WriteAttribute(name, value.ToString());
        }

        public void WriteInt16(string name, short value, short defaultValue)
        {
            WritePrimitive(name, value, defaultValue, i => i.ToString());
        }

        public void WriteInt16Null(string name, short? value)
        {
            WritePrimitiveNull(name, value, i => i.ToString());
        }

        public void WriteInt16Null(string name, short? value, short? defaultValue)
        {
            WritePrimitiveNull(name, value, defaultValue, i => i.ToString());
        }

        public void WriteInt32(string name, int value)
        {
            WriteAttribute(name, value.ToString());
        }

        public void WriteInt32(string name, int value, int defaultValue)
        {
            WritePrimitive(name, value, defaultValue, i => i.ToString());
        }

        public void WriteInt32Null(string name, int? value)
        {
            WritePrimitiveNull(name, value, i => i.ToString());
        }

        public void WriteInt32Null(string name, int? value, int? defaultValue)
        {
            WritePrimitiveNull(name, value, defaultValue, i => i.ToString());
        }

        public void WriteInt32List(string listName, string itemName, IList<int> value)
        {
            WritePrimitiveList(listName, itemName, value, WriteInt32);
        }

        public void WriteInt32ListItems(string itemName, IList<int> value)
        {
            WritePrimitiveListItems(itemName, value, WriteInt32);
        }

        public void WriteInt64(string name, long value)
        {
            WriteAttribute(name, value.ToString());
        }

        public void WriteInt64(string name, long value, long defaultValue)
        {
            WritePrimitive(name, value, defaultValue, i => i.ToString());
        }

        public void WriteInt64List(string listName, string itemName, IList<long> value)
        {
            WritePrimitiveList(listName, itemName, value, WriteInt64);
        }

        public void WriteInt64ListItems(string itemName, IList<long> value)
        {
            WritePrimitiveListItems(itemName, value, WriteInt64);
        }

        public void WriteObject<T>(string name, T value) where T : IXmlSerialize
        {
            // Null goes through WriteNullObject; otherwise a child element named name holds the
            // object's members.
            WriteObject(name, value, () => WriteObjectCore(value));
        }

        /// <summary>
        /// Leaves the object out when it is the default instance itself.
        /// </summary>
        public void WriteObject<T>(string name, T value, T defaultValue) where T : IXmlSerialize
        {
            // Only the same instance counts as the default. An equal but separate object is still
            // written, and WriteDefaultValues is not consulted.
            if (ReferenceEquals(value, defaultValue))
                return;

            WriteObject(name, value);
        }

        public void WriteObjectDictionary<TKey, TValue>(string dictionaryName, string itemName, IDictionary<TKey, TValue> value) where TValue : IXmlSerialize
        {
            WriteDictionary(dictionaryName, itemName, value, i => WriteObjectCore(i));
        }

        public void WriteObjectDictionaryItems<TKey, TValue>(string itemName, IDictionary<TKey, TValue> value) where TValue : IXmlSerialize
        {
            // Writes items on the current element with no container, taking _itemNameOverride when
            // a container's Write calls it.
            WriteItems(itemName, value.Values, i => WriteObjectCore(i));
        }

        public void WriteObjectList<T>(string listName, string itemName, IList<T> value) where T : IXmlSerialize
        {
            WriteList(listName, itemName, i => WriteObjectCore(i), value);
        }

        public void WriteObjectList<T>(string listName, string itemName, IList<T> value, Action<IXmlWriter, T> writeAction)
        {
            // Needs no IXmlSerialize constraint: writeAction receives this writer and each item.
            WriteList(listName, itemName, i => writeAction(this, i), value);
        }

        public void WriteObjectListItems<T>(string itemName, IList<T> value) where T : IXmlSerialize
        {
            WriteItems(itemName, value, i => WriteObjectCore(i));
        }

        /// <summary>
        /// Writes the object's members and its "Type" attribute on the current element.
        /// </summary>
        public void WriteObjectTyped(Dictionary<Type, string> typeNameMap, IXmlSerialize value)
        {
            // No child element is made: Type and members go on the current element. The value must
            // not be null, because its runtime type is read.
            WriteObjectTypedCore(typeNameMap, value);
        }

        public void WriteObjectTyped(string name, Dictionary<Type, string> typeNameMap, IXmlSerialize value)
        {
            // WriteObject handles null before the map is consulted, so a null value needs no map
            // entry.
            WriteObject(name, value, () => WriteObjectTypedCore(typeNameMap, value));
        }

        public void WriteObjectTypedDictionary<TKey, TValue>(string dictionaryName, string itemName, Dictionary<Type, string> typeNameMap, IDictionary<TKey, TValue> value) where TValue : IXmlSerialize
        {
            WriteDictionary(dictionaryName, itemName, value, i => WriteObjectTypedCore(typeNameMap, i));
        }

        public void WriteObjectTypedDictionaryItems<TKey, TValue>(string itemName, Dictionary<Type, string> typeNameMap, IDictionary<TKey, TValue> value) where TValue : IXmlSerialize
        {
            WriteItems(itemName, value.Values, i => WriteObjectTypedCore(typeNameMap, i));
        }

        public void WriteObjectTypedList<T>(string listName, string itemName, Dictionary<Type, string> typeNameMap, IList<T> value) where T : IXmlSerialize
        {
            WriteList(listName, itemName, i => WriteObjectTypedCore(typeNameMap, i), value);
        }

        public void WriteObjectTypedListItems<T>(string itemName, Dictionary<Type, string> typeNameMap, IList<T> value) where T : IXmlSerialize
        {
            WriteItems(itemName, value, i => WriteObjectTypedCore(typeNameMap, i));
        }

        public void WriteSByte(string name, sbyte value)
        {
            WriteAttribute(name, value.ToString());
        }

        public void WriteSByte(string name, sbyte value, sbyte defaultValue)
        {
            WritePrimitive(name, value, defaultValue, i => i.ToString());
        }

        public void WriteSingle(string name, float value)
        {
            WriteAttribute(name, value.ToString("R"));
        }

        /// <summary>
        /// Null is written as "(null)" and an empty string as is, unless the options suppress them.
        /// </summary>
        public void WriteString(string name, string value)
        {
            // Null is checked before emptiness, so SuppressEmptyStrings never drops a null and
            // SuppressNullStrings never drops an empty string.
            if (value == null)
            {
                if (!HasOption(XmlWriteOptions.SuppressNullStrings))
                    WriteAttribute(name, "(null)");
                return;
            }

            if (value.Length == 0 && HasOption(XmlWriteOptions.SuppressEmptyStrings))
                return;

            WriteAttribute(name, value);
        }

        public void WriteString(string name, string value, string defaultValue)
        {
            // String == compares content, so an equal string is skipped, as is null against a null
            // default; WriteDefaultValues is not consulted.
            if (value == defaultValue)
                return;

            WriteString(name, value);
        }

        public void WriteStringList(string listName, string itemName, IList<string> value)
        {
            // Each item goes through WriteString under the name "Value", so a null item becomes
            // Value="(null)" unless SuppressNullStrings drops the attribute.
            WritePrimitiveList(listName, itemName, value, WriteString);
        }

        public void WriteTime(string name, DateTime value)
        {
            // Only hours, minutes, seconds and the "K" zone suffix; the date part is dropped.
            WriteAttribute(name, FormatDateTime(value, "HH':'mm':'ssK"));
        }

        public void WriteTime(string name, DateTime value, DateTime defaultValue)
        {
            WritePrimitive(name, value, defaultValue, i => FormatDateTime(i, "HH':'mm':'ssK"));
        }

        public void WriteTimeSpan(string name, TimeSpan value)
        {
            // TimeSpan's constant format, e.g. 1.02:03:04 for one day, two hours, three minutes
            // and four seconds.
            WriteAttribute(name, value.ToString());
        }

        public void WriteTimeSpan(string name, TimeSpan value, TimeSpan defaultValue)
        {
            WritePrimitive(name, value, defaultValue, i => i.ToString());
        }

        public void WriteUInt16(string name, ushort value)
        {
            WriteAttribute(name, value.ToString());
        }

        public void WriteUInt16(string name, ushort value, ushort defaultValue)
        {
            WritePrimitive(name, value, defaultValue, i => i.ToString());
        }

        public void WriteUInt16Null(string name, ushort? value)
        {
            WritePrimitiveNull(name, value, i => i.ToString());
        }

        public void WriteUInt16Null(string name, ushort? value, ushort? defaultValue)
        {
            WritePrimitiveNull(name, value, defaultValue, i => i.ToString());
        }

        public void WriteUInt64(string name, ulong value)
        {
            WriteAttribute(name, value.ToString());
        }

        #endregion
    }
}
