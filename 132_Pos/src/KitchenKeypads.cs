/*
 * Stores kitchen keypads by integer key and moves them through two formats. The binary form is a
 * count followed by key and keypad pairs, written and read in the same order. The XML form is a
 * list of KitchenKeypad elements whose dictionary keys come from each keypad's Id.
 */
namespace Pos
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Syrator.Foundation;

    /// <summary>
    /// Represents a collection of <see cref="KitchenKeypad"/>s.
    /// </summary>
    [Serializable]
    [XmlSerializeKey("Id")]
    public class KitchenKeypads : Dictionary<int, KitchenKeypad>, ISerialize, IXmlSerialize
    {
        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="KitchenKeypads" /> class.</summary>
        public KitchenKeypads()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KitchenKeypads"/> class.
        /// </summary>
        /// <param name="info">The serialization information.</param>
        /// <param name="context">The serialization context.</param>
        public KitchenKeypads(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion

        #region ISerialize

        void ISerialize.Read(IReader reader)
        {
            // The count prefix says how many key and keypad pairs follow; a count of zero adds
            // nothing.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                int key = reader.ReadInt32();
                KitchenKeypad item = reader.ReadObject<KitchenKeypad>();
                // Entries are added to whatever the dictionary already holds, and Dictionary.Add
                // throws ArgumentException if a key read here is already present.
                this.Add(key, item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Count);
            foreach (KeyValuePair<int, KitchenKeypad> item in this)
            {
                int key = item.Key;
                // The key is written before its keypad because Read expects that order.
                writer.WriteInt32(key);

                KitchenKeypad value = item.Value;
                writer.WriteObject(value);
            }
        }
        #endregion

        #region IXmlSerialize
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // The selector makes each keypad's Id its dictionary key.
            reader.ReadObjectDictionaryItems("KitchenKeypad", (KitchenKeypad k) => k.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("KitchenKeypad", this);
        }
        #endregion
    }
}
