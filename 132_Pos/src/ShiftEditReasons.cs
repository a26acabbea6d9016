using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// A collection of shiftEditReasons
    /// </summary>
    [Serializable]
    [XmlSerializeKey("Id")]
    public class ShiftEditReasons : Dictionary<int, ShiftEditReason>, ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ShiftEditReasons" /> class.
        /// </summary>
        public ShiftEditReasons()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShiftEditReasons" /> class.
        /// </summary>
        /// <param name="info">The information.</param>
        /// <param name="context">The context.</param>
        public ShiftEditReasons(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region ISerialize Members

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read(IReader reader)
        {
            // The layout is a count followed by key and value pairs, the same as Write produces.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                int key = reader.ReadInt32();
                ShiftEditReason value = reader.ReadObject<ShiftEditReason>();
                // Add throws if a key appears twice.
                this.Add(key, value);
            }
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void ISerialize.Write(IWriter writer)
        {
            // The count is written first so Read knows how many pairs follow.
            writer.WriteInt32(Count);
            foreach (var item in this)
            {
                var key = item.Key;
                writer.WriteInt32(key);
                var value = item.Value;
                writer.WriteObject(value);
            }
        }

        #endregion

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // XML entries are keyed by each reason's Id; the binary form keeps its own written key
            // instead.
            reader.ReadObjectDictionaryItems("ShiftEditReason", (ShiftEditReason r) => r.Id, this, XmlReadListOptions.None);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("ShiftEditReason", this);
        }

        #endregion
    }
}
