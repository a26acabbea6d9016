/*
 * Reads chit tags as they are stored in version 15 settings XML. Each ChitTag loads its active
 * flag, tag text, quantity and item id list, and ChitTags fills itself from "ChitTag" elements as
 * a dictionary. Both Write methods throw NotSupportedException, so these types can only load old
 * data and never save it.
 */
using System.Collections.Generic;
using Syrator.Foundation;
using System;

namespace Pos.Settings.Conversion.V15
{
    public class ChitTag : SettingsObjectBase
    {
        [XmlSerializeDefault("true")]
        public bool IsActive { get; set; }
        [SerializeNull]
        public string Tag { get; set; }
        [XmlSerializeDefault("1")]
        public sbyte Quantity { get; set; }
        public IdList ItemIds { get; set; }

        public ChitTag()
        {
            ItemIds = new IdList();
            Quantity = 1;
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            IsActive = reader.ReadBoolean("IsActive", true);
            // When the element is absent, Tag keeps its current value, which is null on a freshly
            // built object.
            Tag = reader.ReadString("Tag", Tag);
            Quantity = reader.ReadSByte("Quantity", 1);
            ItemIds = reader.ReadInt32List("ItemIds", "ItemId", ItemIds);
        }

        protected override void Write(IXmlWriter writer)
        {
            throw new NotSupportedException();
        }
    }

    [XmlSerializeKey("Id")]
    public class ChitTags : Dictionary<int, ChitTag>, IXmlSerialize
    {
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Each tag is stored under its own Id, so the dictionary key and the object's Id
            // always match.
            reader.ReadObjectDictionaryItems("ChitTag", k => k.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            throw new NotSupportedException();
        }
    }
}
