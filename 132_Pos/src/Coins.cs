/*
 * Maps Int32 ids to Coin objects and saves the map in two forms. The binary form is a count
 * followed by id/Coin pairs, so the stored key travels with each coin. In XML each Coin is written
 * as its own element, and on reading it is keyed by its own Id property, as the lambda in XML Read
 * and the XmlSerializeKey("Id") attribute specify.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Pos
{
    [Serializable]
    [Syrator.Foundation.XmlSerializeKey("Id")]
    public class Coins
        : Dictionary<Int32, Coin>, Syrator.Foundation.ISerialize, Syrator.Foundation.IXmlSerialize
    {
        #region Construction
        public Coins()
        {
        }
        /// <summary>
        /// Deserialization constructor that passes the data on to Dictionary, which implements
        /// ISerializable.
        /// </summary>
        public Coins(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        #endregion

        #region ISerialize Members
        void Syrator.Foundation.ISerialize.Read(Syrator.Foundation.IReader reader)
        {
            Int32 count = reader.ReadInt32();

            for (Int32 index = 0; index < count; index++)
            {
                Int32 id = reader.ReadInt32();
                Coin item = reader.ReadObject<Coin>();

                // Add throws ArgumentException on a duplicate id. Existing entries are not cleared
                // first, so an id that is already present also throws.
                this.Add(id, item);
            }
        }

        void Syrator.Foundation.ISerialize.Write(Syrator.Foundation.IWriter writer)
        {
            writer.WriteInt32(this.Count);
            foreach (KeyValuePair<Int32, Coin> kvp in this)
            {
                Int32 key = kvp.Key;
                writer.WriteInt32(key);
                Coin value = kvp.Value;
                writer.WriteObject(value);
            }
        }
        #endregion

        #region IXmlSerialize Members
        void Syrator.Foundation.IXmlSerialize.Read(Syrator.Foundation.IXmlReader reader)
        {
            reader.ReadObjectDictionaryItems<Int32, Coin>("Coin", k => k.Id, this);
        }

        void Syrator.Foundation.IXmlSerialize.Write(Syrator.Foundation.IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("Coin", this);
        }
        #endregion
    }
}
