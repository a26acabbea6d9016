using System;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// Override for mapping Queues to a specific destination.
    /// Only an exact destination match will be applied.
    /// </summary>
    [Serializable]
    public class VideoGroupDestinationOverride : VideoGroupRoutingOverride
    {
        /// <summary>
        /// Gets or sets the destination id.
        /// </summary>
        public int DestinationId { get; set; }

        #region Custom Implementation Details

        /// <summary>
        /// Reads the object's state from a stream of data.
        /// Use only keeping backwards compatibility.
        /// </summary>
        protected override void Read(IReader reader)
        {
            // Base fields come first; DestinationId must stay last to match Write.
            base.Read(reader);
            DestinationId = reader.ReadInt32();
        }

        /// <summary>
        /// Writes the object's state to a stream of data.
        /// Use only keeping backwards compatibility.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            // Must mirror Read: base fields, then DestinationId.
            base.Write(writer);
            writer.WriteInt32(DestinationId);
        }

        /// <summary>
        /// Reads the object's xml state from a stream of data.
        /// Use only keeping backwards compatibility.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            // A missing DestinationId element keeps the current value, 0 for a new instance.
            DestinationId = reader.ReadInt32("DestinationId", DestinationId);
        }

        /// <summary>
        /// Writes the object's xml state to a stream of data.
        /// Use only keeping backwards compatibility.
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            // Written after the base elements, in the same order that Read expects.
            writer.WriteInt32("DestinationId", DestinationId);
        }

        #endregion
    }
}
