/*
 * Maps an original order item id to the id of its repeated copy, serialized in binary as two Int32
 * values and in XML as two elements named after the properties.
 */
using System;
using Syrator.Foundation;

namespace Pos.State.Events.Data
{
    /// <summary />
    public class RepeatItemDetail : ISerialize, IXmlSerialize
    {
        /// <summary>
        /// The order item id
        /// </summary>
        public Int32 OriginalOrderItemId { get; set; }

        /// <summary />
        public Int32 RepeatedOrderItemId { get; set; }

        /// <summary />
        public RepeatItemDetail()
        {
        }

        /// <summary>
        /// Constructor used in business logic for Repeat
        /// </summary>
        /// <param name="nOriginalOrderItemId"></param>
        /// <param name="nRepeatedOrderItemId"></param>
        public RepeatItemDetail(Int32 nOriginalOrderItemId, Int32 nRepeatedOrderItemId)
        {
            // The first argument is the original item and the second the repeated one; swapping
            // them would invert the mapping.
            OriginalOrderItemId = nOriginalOrderItemId;
            RepeatedOrderItemId = nRepeatedOrderItemId;
        }

        #region Serialization Methods
        /// <summary />
        void ISerialize.Read(IReader reader)
        {
            // Reads in the same order Write emits, since the binary stream has no names to realign
            // a mismatch.
            OriginalOrderItemId = reader.ReadInt32();
            RepeatedOrderItemId = reader.ReadInt32();
        }

        /// <summary />
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(OriginalOrderItemId);
            writer.WriteInt32(RepeatedOrderItemId);
        }

        /// <summary />
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Each XML read passes the element name and the current value together.
            OriginalOrderItemId = reader.ReadInt32(nameof(OriginalOrderItemId), OriginalOrderItemId);
            RepeatedOrderItemId = reader.ReadInt32(nameof(RepeatedOrderItemId), RepeatedOrderItemId);
        }

        /// <summary />
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            // Element names come from nameof, so renaming either property changes the XML layout.
            writer.WriteInt32(nameof(OriginalOrderItemId), OriginalOrderItemId);
            writer.WriteInt32(nameof(RepeatedOrderItemId), RepeatedOrderItemId);
        }
        #endregion
    }
}
