/*
 * Maps integer ids to LoyaltyEvent objects. Binary form stores a count and then each key followed
 * by its event; XML form stores LoyaltyEvent elements and rebuilds each key from the event's Id.
 * The SerializationInfo constructor lets the base Dictionary restore itself under runtime
 * serialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Syrator.Foundation;

namespace Pos {
    /// <summary>
    /// LoyaltyEvents
    /// </summary>
    [Serializable]
    [XmlSerializeKey("Id")]
    public class LoyaltyEvents : Dictionary<int, LoyaltyEvent>, ISerialize, IXmlSerialize {

        /// <summary>
        /// Constructor
        /// </summary>
        public LoyaltyEvents() {
        }

        /// <summary>
        /// For deserialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public LoyaltyEvents(SerializationInfo info, StreamingContext context)
            : base(info, context) {
        }

        void ISerialize.Read(IReader reader) {
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++) {
                int key = reader.ReadInt32();
                var value = reader.ReadObject<LoyaltyEvent>();
                // Dictionary.Add throws if the stream holds the same key twice, so duplicate keys
                // stop the read.
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer) {
            writer.WriteInt32(Count);
            foreach (var pair in this) {
                int key = pair.Key;
                // Each key is written just before its event, the order Read consumes them in.
                writer.WriteInt32(key);
                LoyaltyEvent value = pair.Value;
                writer.WriteObject(value);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader) {
            // In XML no separate key is read; each event's Id becomes its dictionary key.
            reader.ReadObjectDictionaryItems<int, LoyaltyEvent>("LoyaltyEvent", p => {
                return p.Id;
            }, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer) {
            writer.WriteObjectDictionaryItems<int, LoyaltyEvent>("LoyaltyEvent", this);
        }
    }
}
