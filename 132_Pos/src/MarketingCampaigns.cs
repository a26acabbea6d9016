/*
 * MarketingCampaign objects keyed by int. The binary form is a count followed by key/value pairs,
 * and the XML form is a sequence of MarketingCampaign elements whose keys come from each
 * campaign's Id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;


namespace Pos
{
    [Serializable]
    [XmlSerializeKey("Id")]
    public class MarketingCampaigns : Dictionary<int, MarketingCampaign>, ISerialize, IXmlSerialize
    {
        public MarketingCampaigns()
        {
        }

        public MarketingCampaigns(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            //this constructor is necessary so that
            //the class can be serialized
        }

        #region Implementation of ISerialize

        /// <summary>
        /// Add rejects a duplicate key with ArgumentException. Entries are added to any already
        /// present rather than replacing them.
        /// </summary>
        void ISerialize.Read(IReader reader) {
            var count = reader.ReadInt32();
            for(var i = 0; i < count; i++) {
                var key = reader.ReadInt32();
                var value = reader.ReadObject<MarketingCampaign>();
                Add(key, value);
            }
        }

        /// <summary>
        /// Pairs are written in dictionary enumeration order; Read re-adds them by key, so it does
        /// not depend on that order.
        /// </summary>
        void ISerialize.Write(IWriter writer) {
            writer.WriteInt32(Count);
            foreach(var kvp in this) {
                var key = kvp.Key;
                writer.WriteInt32(key);
                var value = kvp.Value;
                writer.WriteObject(value);
            }
        }
        #endregion

        #region Implementation of IXmlSerialize

        void IXmlSerialize.Read(IXmlReader reader) {
            // Keys are taken from each campaign's Id, while the binary form stores keys separately
            // from the object.
            reader.ReadObjectDictionaryItems("MarketingCampaign", (MarketingCampaign k) => k.Id, (IDictionary<int, MarketingCampaign>) this);
        }

        void IXmlSerialize.Write(IXmlWriter writer) {
            writer.WriteObjectDictionaryItems("MarketingCampaign", this);
        }
        #endregion
    }
}
