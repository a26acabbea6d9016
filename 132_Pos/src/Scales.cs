using System;
using System.Collections.Generic;
using Syrator;
using Syrator.Foundation;
using System.Runtime.Serialization;

namespace Pos
{
    /// <summary>
    /// A collection of scale terminals.
    /// </summary>
    [Serializable]
    [XmlSerializeKey("Id")]
    public class Scales : Dictionary<int, Scale>, ISerialize, IXmlSerialize
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="Scales" /> class.
        /// </summary>
        public Scales()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Scales" /> class.
        /// </summary>
        /// <param name="info">The information.</param>
        /// <param name="context">The context.</param>
        public Scales(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        #region ISerialize Members

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read(IReader reader)
        {
            // A count comes first, then one key and one Scale for each entry, the same layout
            // Write produces.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                int key = reader.ReadInt32();
                Scale value = reader.ReadObject<Scale>();
                // Add throws on a duplicate key, so a stream that repeats a key fails to load
                // instead of overwriting.
                this.Add(key, value);
            }
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void ISerialize.Write(IWriter writer)
        {
            // Writes entries in the dictionary's own order; Read does not depend on that order.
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
            // In XML each Scale is keyed by its Id, not by the dictionary key used in the binary
            // form, so the two can differ for a scale stored under a key other than its Id.
            reader.ReadObjectDictionaryItems("Scale", (Scale s) => s.Id, this, XmlReadListOptions.None);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("Scale", this);
        }

        #endregion

    }
}
