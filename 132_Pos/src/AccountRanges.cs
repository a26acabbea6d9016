using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// AccountRange list.
    /// </summary>
    [Serializable]
    public class AccountRanges : List<AccountRange>, ISerialize, IXmlSerialize
    {
        #region ISerialize Implementation
        /// <summary>
        /// ISerialize.Read implementation.
        /// </summary>
        /// <param name="reader">Provides sequential deserialization of values written by 'ISerialize.Write'.</param>
        void ISerialize.Read(IReader reader)
        {
            // The binary form is a count followed by that many ranges, the layout Write produces.
            var length = reader.ReadInt32();
            // Presizing uses the stored count; a count of zero gives an empty list.
            Capacity = length;
            for (var i = 0; i < length; i++)
            {
                // Ranges are appended in stored order, so list order survives a round trip.
                Add(reader.ReadObject<AccountRange>());
            }
        }

        /// <summary>
        /// ISerialize.Write implementation.
        /// </summary>
        /// <param name="writer">Provides sequential serialization of the values of an 'AccountRanges' object.</param>
        void ISerialize.Write(IWriter writer)
        {
            // The count goes first so Read knows how many ranges to read.
            writer.WriteInt32(Count);
            foreach (var obj in this)
            {
                writer.WriteObject(obj);
            }
        }

        /// <summary>
        /// IXmlSerialize.Read implementation.
        /// </summary>
        /// <param name="reader">Provides raw Xml access for deserialization.</param>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Each range comes from an AccountRange element, which must match the name Write uses.
            reader.ReadObjectListItems("AccountRange", this);
        }

        /// <summary>
        /// IXmlSerialize.Write implementation.
        /// </summary>
        /// <param name="writer">Provides raw Xml access for serialization.</param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("AccountRange", this);
        }
        #endregion
    }
}
