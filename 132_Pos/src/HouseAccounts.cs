using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// List of HouseAccount objects.
    /// </summary>
    [Serializable]
    [XmlSerializeKey("Id")]
    public class HouseAccounts : Dictionary<int, HouseAccount>, ISerialize, IXmlSerialize
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="HouseAccounts" /> class.
        /// </summary>
        public HouseAccounts()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HouseAccounts"/> class.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        public HouseAccounts(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        #endregion


        #region ISerialize Implementation
        /// <summary>
        /// ISerialize.Read implementation.
        /// </summary>
        /// <param name="reader">Provides sequential deserialization of values written by 'ISerialize.Write'.</param>
        void ISerialize.Read(Syrator.Foundation.IReader reader)
        {
            // The binary form is a count followed by key and account pairs, the layout Write
            // produces.
            var length = reader.ReadInt32();
            for (var i = 0; i < length; i++)
            {
                // The stored key is used as it is and is not checked against the account's Id.
                var key = reader.ReadInt32();
                var value = reader.ReadObject<HouseAccount>();
                // Add throws when a key repeats, so a duplicate key in the data makes the whole
                // read fail.
                Add(key, value);
            }
        }

        /// <summary>
        /// ISerialize.Write implementation.
        /// </summary>
        /// <param name="writer">Provides sequential serialization of the values of a 'HouseAccounts' object.</param>
        void ISerialize.Write(Syrator.Foundation.IWriter writer)
        {
            // The count comes first so Read knows how many pairs follow.
            writer.WriteInt32(Count);
            foreach (var kv in this)
            {
                var key = kv.Key;
                // Each key is written before its account, the order Read expects.
                writer.WriteInt32(key);

                writer.WriteObject(kv.Value);
            }
        }

        /// <summary>
        /// IXmlSerialize.Read implementation.
        /// </summary>
        /// <param name="reader">Provides raw Xml access for deserialization.</param>
        void IXmlSerialize.Read(Syrator.Foundation.IXmlReader reader)
        {
            // When read from XML, accounts are keyed by their own Id, so two accounts with the
            // same Id clash in the dictionary.
            reader.ReadObjectDictionaryItems("HouseAccount", k => k.Id, this);
        }

        /// <summary>
        /// IXmlSerialize.Write implementation.
        /// </summary>
        /// <param name="writer">Provides raw Xml access for serialization.</param>
        void IXmlSerialize.Write(Syrator.Foundation.IXmlWriter writer)
        {
            // The element name must match the one Read uses for HouseAccount entries.
            writer.WriteObjectDictionaryItems("HouseAccount", this);
        }

        #endregion
    }
}
