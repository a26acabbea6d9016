using System;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// Override for mapping Queues to a list of Item ids.
    /// Only an exact match to any of the Ids will be applied.
    /// </summary>
    [Serializable]
    public class VideoGroupItemOverride : VideoGroupRoutingOverride
    {
        /// <summary>
        /// Constructs a new, empty instance of a Video group item override.
        /// </summary>
        public VideoGroupItemOverride()
        {
            // Starts with an empty list so a new item override never holds null item ids.
            ItemIds = new IdList();
        }

        /// <summary>
        /// Gets or sets a list of item ids.
        /// </summary>
        public IdList ItemIds { get; set; }

        #region Custom Implementation Details

        /// <summary>
        /// Reads the object's state from a stream of data.
        /// Use only keeping backwards compatibility.
        /// </summary>
        protected override void Read(IReader reader)
        {
            // Base fields come first; the item id list is read last, in the order Write produced
            // it.
            base.Read(reader);
            ItemIds = reader.ReadObject<IdList>();
        }

        /// <summary>
        /// Writes the object's state to a stream of data.
        /// Use only keeping backwards compatibility.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            // Must mirror Read: base fields, then the item id list.
            base.Write(writer);
            writer.WriteObject(ItemIds);
        }

        /// <summary>
        /// Reads the object's xml state from a stream of data.
        /// Use only keeping backwards compatibility.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            // Passing the current list as the default keeps it, empty for a new instance, when the
            // element is missing.
            ItemIds = reader.ReadInt32List("ItemIds", "ItemId", ItemIds);
        }

        /// <summary>
        /// Writes the object's state to a stream of data.
        /// Use only keeping backwards compatibility.
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            // Written after the base elements, using the element names that Read looks for.
            writer.WriteInt32List("ItemIds", "ItemId", ItemIds);
        }

        #endregion
    }
}
