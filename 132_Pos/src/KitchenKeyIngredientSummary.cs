/*
 * Holds kitchen display settings for a key-ingredient summary area: grid size, display location,
 * text and screen percentages, an empty-bin flag, a list of summary cells and five colors. A
 * dictionary of these settings keyed by int is defined alongside. Both classes serialize through a
 * positional binary stream and through named XML elements, calling the base class first. The
 * constructor gives every list and color a non-null object, so a fresh instance can be written
 * without further setup. In binary, the dictionary stores its own int key ahead of each value; its
 * XML path takes the key from each value's Id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class KitchenKeyIngredientSummary : SettingsObjectBase
    {
        /// <summary>
        /// Each XmlSerializeDefault value matches the default passed to the XML read and write
        /// calls for the same property, so the three should change together.
        /// </summary>
        [XmlSerializeDefault("0")]
        public int KeyIngredientSummaryColumns { get; set; }

        [XmlSerializeDefault("KeyIngredientSummaryDisplayLocation.None")]
        public KeyIngredientSummaryDisplayLocation KeyIngredientSummaryDisplayLocation { get; set; }

        [XmlSerializeDefault("0")]
        public int KeyIngredientSummaryTextHeightPercentage { get; set; }

        [XmlSerializeDefault("0")]
        public int KeyIngredientSummaryRows { get; set; }

        [XmlSerializeDefault("true")]
        public bool ShowEmptyBin { get; set; }

        [XmlSerializeDefault("0")]
        public int KeyIngredientSummaryScreenPercentage { get; set; }

        /// <summary>
        /// Write iterates this list's Count, so it must not be null at write time. Both the
        /// constructor and the binary read assign a new list.
        /// </summary>
        public List<KeyIngredientSummary> KeyIngredientSummaries { get; set; }

        public KitchenKeyIngredientSummary() 
        {
            KeyIngredientSummaries = new List<KeyIngredientSummary>();

            // Each color gets a new ColorInfo, so a freshly built instance has no null color to
            // write.
            KeyIngredientSummaryBorderColor = new ColorInfo();

            KeyIngredientSummaryCountColor = new ColorInfo(); 
            
            KeyIngredientSummaryCountBackgroundColor = new ColorInfo(); 

            KeyIngredientSummaryTextBackgroundColor = new ColorInfo();
         
            KeyIngredientSummaryTextColor = new ColorInfo();

            // This is the only number the constructor sets: a new instance starts at 25 rather
            // than 0.
            KeyIngredientSummaryTextHeightPercentage = 25;
        }

        public ColorInfo KeyIngredientSummaryBorderColor { get; set; }

        public ColorInfo KeyIngredientSummaryCountBackgroundColor { get; set; }

        public ColorInfo KeyIngredientSummaryCountColor { get; set; }

        public ColorInfo KeyIngredientSummaryTextBackgroundColor { get; set; }

        public ColorInfo KeyIngredientSummaryTextColor { get; set; }

        /// <summary>
        /// Reads binary fields in exactly the order Write emits them. There are no tags, so
        /// inserting or reordering a field on one side misreads everything after it.
        /// </summary>
        protected override void Read(IReader reader) 
        {
            base.Read(reader);

            KeyIngredientSummaryColumns = reader.ReadInt32();

            // The display location travels as a single byte, and the cast back accepts any byte
            // value without checking that it names a defined member.
            this.KeyIngredientSummaryDisplayLocation = (KeyIngredientSummaryDisplayLocation) reader.ReadByte();

            KeyIngredientSummaryTextHeightPercentage = reader.ReadInt32();

            KeyIngredientSummaryRows = reader.ReadInt32();

            ShowEmptyBin = reader.ReadBoolean();

            KeyIngredientSummaryScreenPercentage = reader.ReadInt32();

            // The element count comes before the cells. The list is rebuilt pre-sized to that
            // count, replacing the constructor's list, and a negative count makes the List
            // constructor throw ArgumentOutOfRangeException.
            int count = reader.ReadInt32();

            KeyIngredientSummaries = new List<KeyIngredientSummary>(count);

            for (int i = 0; i < count; i++)
            {
                KeyIngredientSummary keyIngredientSummary = reader.ReadObject<KeyIngredientSummary>();

                KeyIngredientSummaries.Add(keyIngredientSummary);
            }

            // The five colors are read in Write's order (border, count background, count, text
            // background, text), which differs from the constructor's assignment order.
            KeyIngredientSummaryBorderColor = reader.ReadObject<ColorInfo>();

            KeyIngredientSummaryCountBackgroundColor = reader.ReadObject<ColorInfo>();

            KeyIngredientSummaryCountColor = reader.ReadObject<ColorInfo>();

            KeyIngredientSummaryTextBackgroundColor = reader.ReadObject<ColorInfo>();

            KeyIngredientSummaryTextColor = reader.ReadObject<ColorInfo>();
        }

        protected override void Write(IWriter writer) 
        {
            base.Write(writer);

            writer.WriteInt32(KeyIngredientSummaryColumns);

            // Casting to byte keeps only the low 8 bits, so a location value above 255 would not
            // survive a round trip.
            writer.WriteByte((byte)this.KeyIngredientSummaryDisplayLocation);

            writer.WriteInt32(KeyIngredientSummaryTextHeightPercentage);

            writer.WriteInt32(KeyIngredientSummaryRows);

            writer.WriteBoolean(ShowEmptyBin);

            writer.WriteInt32(KeyIngredientSummaryScreenPercentage);

            writer.WriteInt32(KeyIngredientSummaries.Count);

            foreach (KeyIngredientSummary summary in KeyIngredientSummaries)
            {
                writer.WriteObject(summary);
            }

            writer.WriteObject(KeyIngredientSummaryBorderColor);

            writer.WriteObject(KeyIngredientSummaryCountBackgroundColor);

            writer.WriteObject(KeyIngredientSummaryCountColor);

            writer.WriteObject(KeyIngredientSummaryTextBackgroundColor);

            writer.WriteObject(KeyIngredientSummaryTextColor);
        }

        /// <summary>
        /// Each read call names its element and passes a default. The scalars get 0, None or true;
        /// the list and the colors get the current objects, which the constructor has already
        /// created.
        /// </summary>
        protected override void Read(IXmlReader reader) 
        {
            base.Read(reader);

            KeyIngredientSummaryColumns = reader.ReadInt32("KeyIngredientSummaryColumns", 0);

            this.KeyIngredientSummaryDisplayLocation = reader.ReadEnum("KeyIngredientSummaryDisplayLocation", KeyIngredientSummaryDisplayLocation.None);

            KeyIngredientSummaryTextHeightPercentage = reader.ReadInt32("KeyIngredientSummaryTextHeightPercentage", 0);

            KeyIngredientSummaryRows = reader.ReadInt32("KeyIngredientSummaryRows", 0);

            ShowEmptyBin = reader.ReadBoolean("ShowEmptyBin", true);

            KeyIngredientSummaryScreenPercentage = reader.ReadInt32("KeyIngredientSummaryScreenPercentage", 0);

            // Uses an outer element name for the list and an inner name for each cell, matching
            // the WriteObjectList call in Write.
            KeyIngredientSummaries = reader.ReadObjectList<List<KeyIngredientSummary>, KeyIngredientSummary>("KeyIngredientSummaries", "KeyIngredientSummary", KeyIngredientSummaries);

            KeyIngredientSummaryBorderColor = reader.ReadObject("KeyIngredientSummaryBorderColor", KeyIngredientSummaryBorderColor);

            KeyIngredientSummaryCountBackgroundColor = reader.ReadObject("KeyIngredientSummaryCountBackgroundColor", KeyIngredientSummaryCountBackgroundColor);

            KeyIngredientSummaryCountColor = reader.ReadObject("KeyIngredientSummaryCountColor", KeyIngredientSummaryCountColor);

            KeyIngredientSummaryTextBackgroundColor = reader.ReadObject("KeyIngredientSummaryTextBackgroundColor", KeyIngredientSummaryTextBackgroundColor);

            KeyIngredientSummaryTextColor = reader.ReadObject("KeyIngredientSummaryTextColor", KeyIngredientSummaryTextColor);
        }

        protected override void Write(IXmlWriter writer) 
        {
            base.Write(writer);

            writer.WriteInt32("KeyIngredientSummaryColumns", KeyIngredientSummaryColumns, 0);

            writer.WriteEnum("KeyIngredientSummaryDisplayLocation", KeyIngredientSummaryDisplayLocation, KeyIngredientSummaryDisplayLocation.None);

            writer.WriteInt32("KeyIngredientSummaryTextHeightPercentage", KeyIngredientSummaryTextHeightPercentage, 0);

            writer.WriteInt32("KeyIngredientSummaryRows", KeyIngredientSummaryRows, 0);

            // ShowEmptyBin is the only scalar whose default is true, which matches its attribute
            // and its XML read fallback.
            writer.WriteBoolean("ShowEmptyBin", ShowEmptyBin, true);

            writer.WriteInt32("KeyIngredientSummaryScreenPercentage", KeyIngredientSummaryScreenPercentage, 0);

            writer.WriteObjectList<KeyIngredientSummary>("KeyIngredientSummaries", "KeyIngredientSummary", KeyIngredientSummaries);

            writer.WriteObject("KeyIngredientSummaryBorderColor", KeyIngredientSummaryBorderColor);

            writer.WriteObject("KeyIngredientSummaryCountBackgroundColor", KeyIngredientSummaryCountBackgroundColor);

            writer.WriteObject("KeyIngredientSummaryCountColor", KeyIngredientSummaryCountColor);

            writer.WriteObject("KeyIngredientSummaryTextBackgroundColor", KeyIngredientSummaryTextBackgroundColor);

            writer.WriteObject("KeyIngredientSummaryTextColor", KeyIngredientSummaryTextColor);
        }
    }

    [Serializable]
    [XmlSerializeKey("Id")]
    public class KitchenKeyIngredientSummaries : Dictionary<int, KitchenKeyIngredientSummary>, ISerialize, IXmlSerialize
    {
        public KitchenKeyIngredientSummaries()
        {
        }

        /// <summary>
        /// Deserialization constructor, needed because Dictionary implements ISerializable; it
        /// forwards to the base.
        /// </summary>
        public KitchenKeyIngredientSummaries(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();

            for (int i = 0; i < count; i++)
            {
                int key = reader.ReadInt32();

                KitchenKeyIngredientSummary value = reader.ReadObject<KitchenKeyIngredientSummary>();

                // Add throws on a repeated key, which stops the read with the earlier entries
                // already added.
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (KeyValuePair<int, KitchenKeyIngredientSummary> pair in this)
            {
                int key = pair.Key;

                writer.WriteInt32(key);

                KitchenKeyIngredientSummary value = pair.Value;

                writer.WriteObject(value);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Keys each value by its Id rather than by a separately stored key, unlike the binary
            // path.
            reader.ReadObjectDictionaryItems("KitchenKeyIngredientSummary", k => k.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("KitchenKeyIngredientSummary", this);
        }
    }
}
