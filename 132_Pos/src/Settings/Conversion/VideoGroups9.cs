/*
 * Version-9 shapes of video groups and their destination overrides, each with binary (ISerialize)
 * and XML (IXmlSerialize) read and write. From9To10Converter reads a list of VideoGroup9 from old
 * XML and turns each override's destination and kitchen queue ids into current overrides. The
 * binary read of every type consumes values in the order its write produces them, so the two must
 * change together.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Settings.Conversion
{
    /// <summary>
    /// One override, made of the destination Id and the kitchen queue ids used for it.
    /// </summary>
    public class VideoGroupDestinationOverride9 : ISerialize, IXmlSerialize
    {
        public int DestinationId { get; set; }
        public IdList KitchenQueueIds { get; set; }

        public VideoGroupDestinationOverride9()
        {
            // Starts as an empty list, so XML reads that fall back to the current value never get
            // null.
            KitchenQueueIds = new IdList();
        }

        void ISerialize.Read(IReader reader)
        {
            DestinationId = reader.ReadInt32();
            KitchenQueueIds = reader.ReadObject<IdList>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(DestinationId);
            writer.WriteObject(KitchenQueueIds);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            DestinationId = reader.ReadInt32("DestinationId", DestinationId);
            // The kitchen queue ids are read as a nested KitchenQueueIds object, with the existing
            // list as the fallback.
            KitchenQueueIds = reader.ReadObject("KitchenQueueIds", KitchenQueueIds);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("DestinationId", DestinationId);
            writer.WriteObject("KitchenQueueIds", KitchenQueueIds);
        }
    }

    public class VideoGroupDestinationOverrides9 : List<VideoGroupDestinationOverride9>, ISerialize, IXmlSerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int c = reader.ReadInt32();

            // Uses a count-prefixed binary list; Capacity is sized to the count first, and a
            // negative count throws ArgumentOutOfRangeException.
            Capacity = c;
            for (int i = 0; i < c; i++)
            {
                var value = reader.ReadObject<VideoGroupDestinationOverride9>();
                Add(value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (VideoGroupDestinationOverride9 value in this)
            {
                writer.WriteObject(value);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Its XML items are VideoGroupDestinationOverride elements.
            reader.ReadObjectListItems("VideoGroupDestinationOverride", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("VideoGroupDestinationOverride", this);
        }
    }

    /// <summary>
    /// Version-9 video group that adds its override list and its own kitchen queue ids to the
    /// SettingsObjectBase members, including the Id used for matching.
    /// </summary>
    public class VideoGroup9 : SettingsObjectBase
    {
        public VideoGroupDestinationOverrides9 DestinationOverrides { get; set; }
        public IdList KitchenQueueIds { get; set; }

        public VideoGroup9() : base()
        {
            DestinationOverrides = new VideoGroupDestinationOverrides9();
            KitchenQueueIds = new IdList();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Binary order is the base members, then DestinationOverrides, then KitchenQueueIds,
            // which reverses the printer group's order of ids before overrides; Write mirrors it.
            DestinationOverrides = reader.ReadObject<VideoGroupDestinationOverrides9>();
            KitchenQueueIds = reader.ReadObject<IdList>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(DestinationOverrides);
            writer.WriteObject(KitchenQueueIds);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            // In XML the overrides sit under DestinationOverrides as DestinationOverride items,
            // and the kitchen queue ids sit under KitchenQueueIds as KitchenQueueId items.
            DestinationOverrides = reader.ReadObjectList<VideoGroupDestinationOverrides9, VideoGroupDestinationOverride9>("DestinationOverrides", "DestinationOverride", DestinationOverrides, XmlReadListOptions.None);
            KitchenQueueIds = reader.ReadInt32List("KitchenQueueIds", "KitchenQueueId", KitchenQueueIds);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteObjectList("DestinationOverrides", "DestinationOverride", DestinationOverrides);
            writer.WriteInt32List("KitchenQueueIds", "KitchenQueueId", KitchenQueueIds);
        }
    }

    /// <summary>
    /// Groups are keyed by Id. The binary form is a count followed by key and object pairs, and Add
    /// throws ArgumentException on a repeated key. XML items are VideoGroup elements keyed by their
    /// Id.
    /// </summary>
    [XmlSerializeKey("Id")]
    public class VideoGroups9 : Dictionary<int, VideoGroup9>, ISerialize, IXmlSerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                var key = reader.ReadInt32();
                var value = reader.ReadObject<VideoGroup9>();
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var item in this)
            {
                int k = item.Key;
                writer.WriteInt32(k);
                VideoGroup9 v = item.Value;
                writer.WriteObject(v);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectDictionaryItems("VideoGroup", (VideoGroup9 k) => k.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("VideoGroup", (IDictionary<int, VideoGroup9>)this);
        }
    }
}
