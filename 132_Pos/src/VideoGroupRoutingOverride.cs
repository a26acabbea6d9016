using System;
using System.Collections.Generic;
using System.ComponentModel;
using Syrator.Foundation;
using Syrator.Settings.Common;

// ReSharper disable once CheckNamespace - DO NOT CHANGE
namespace Pos
{
    /// <summary>
    /// Kitchen screen routing override.
    /// </summary>
    [Serializable]
    [SerializeDerived(typeof(VideoGroupDestinationOverride))]
    [SerializeDerived(typeof(VideoGroupItemOverride))]
    [SerializeDerived(typeof(VideoGroupItemGroupOverride))]
    [XmlSerializeDerived(typeof(VideoGroupDestinationOverride), "Destination")]
    [XmlSerializeDerived(typeof(VideoGroupItemOverride), "Item")]
    [XmlSerializeDerived(typeof(VideoGroupItemGroupOverride), "ItemGroup")]
    public abstract class VideoGroupRoutingOverride : ISerialize,
        IUniqueKeyInt32, IXmlSerialize
    {
        /// <summary>
        /// Get or sets the unique Id for this override.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the list of Queues for this kitchen screen routing override.
        /// </summary>
        public IdList KitchenQueueIds { get; set; }

        /// <summary>
        /// Gets or sets the name of this Override.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Constructs a new, empty instance of a Kitchen Screen override.
        /// </summary>
        protected VideoGroupRoutingOverride()
        {
            // Starts with an empty list so a new override never exposes a null queue list.
            KitchenQueueIds = new IdList();
        }

        /// <summary>
        /// Binary reads and writes go through the virtual methods so each derived type appends its
        /// own fields after the base ones.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }

        #region Custom Implementation Details

        /// <summary>
        /// Reads the object's state from a stream of data.
        /// Use only keeping backwards compatibility.
        /// </summary>
        protected virtual void Read(IReader reader)
        {
            // Field order must match Write exactly: Id, queue list, then Name; the derived fields
            // follow these.
            Id = reader.ReadInt32();
            KitchenQueueIds = reader.ReadObject<IdList>();
            Name = reader.ReadString();
        }

        /// <summary>
        /// Writes the object's state to a stream of data.
        /// Use only keeping backwards compatibility.
        /// </summary>
        protected virtual void Write(IWriter writer)
        {
            // Changing this order or adding fields here breaks reading of data already stored in
            // this form.
            writer.WriteInt32(Id);
            writer.WriteObject(KitchenQueueIds);
            writer.WriteString(Name);
        }

        #endregion

        /// <summary>
        /// XML reads and writes also go through the virtual methods, so derived elements follow the
        /// base ones.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            Read(reader);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            Write(writer);
        }

        #region Custom Implementation Details

        /// <summary>
        /// Reads the object's xml state from a stream of data.
        /// Use only keeping backwards compatibility.
        /// </summary>
        protected virtual void Read(IXmlReader reader)
        {
            // Each read passes the current value as the default, so a missing element leaves the
            // property unchanged.
            Id = reader.ReadInt32("Id", Id);
            // Null is passed as the default to tell whether the element was present at all.
            var newKitchenQueueIds = reader.ReadInt32List("KitchenQueueIds", "KitchenQueueId", (IdList)null);
            // Falls back to the older "NewKitchenQueueIds" element names when the current ones are
            // absent.
            if (newKitchenQueueIds == null)
            {
                //For 2.13 properties rename compatibility
                newKitchenQueueIds = reader.ReadInt32List("NewKitchenQueueIds", "NewKitchenQueueId", (IdList)null);
            }
            // When neither element name is present, the existing list, empty for a new instance,
            // is kept.
            if (newKitchenQueueIds != null)
            {
                KitchenQueueIds = newKitchenQueueIds;
            }

            Name = reader.ReadString("Name", Name);
        }

        /// <summary>
        /// Writes the object's state to a stream of data.
        /// Use only keeping backwards compatibility.
        /// </summary>
        protected virtual void Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", Id);
            // Only the current element names are written; the older ones are read only.
            writer.WriteInt32List("KitchenQueueIds", "KitchenQueueId", KitchenQueueIds);
            writer.WriteString("Name", Name);
        }

        /// <summary>
        /// The element name to object type mapping.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<string, Type> XmlNameTypeMap { get { return _xmlNameTypeMap; } }

        /// <summary>
        /// The object type to element name mapping.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<Type, string> XmlTypeNameMap { get { return _xmlTypeNameMap; } }

        /// <summary>
        /// Both the short names and the full type names map to the same types so older XML still
        /// loads.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<string, Type> _xmlNameTypeMap =
            new Dictionary<string, Type>
            {
                { "Destination", typeof(VideoGroupDestinationOverride) },
                { "Item", typeof(VideoGroupItemOverride) },
                { "ItemGroup", typeof(VideoGroupItemGroupOverride) },
                // These are just for backwards compatibility
                { "VideoGroupDestinationOverride", typeof(VideoGroupDestinationOverride) },
                { "VideoGroupItemOverride", typeof(VideoGroupItemOverride) },
                { "VideoGroupItemGroupOverride", typeof(VideoGroupItemGroupOverride) }
            };

        /// <summary>
        /// Holds only the short names, so saving always writes "Destination", "Item" or
        /// "ItemGroup".
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<Type, string> _xmlTypeNameMap =
            new Dictionary<Type, string>
            {
                { typeof(VideoGroupDestinationOverride), "Destination" },
                { typeof(VideoGroupItemOverride), "Item" },
                { typeof(VideoGroupItemGroupOverride), "ItemGroup" },
            };

        #endregion
    }
}
