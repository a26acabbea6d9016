/*
 * Defines a loyalty adjustment reason, which adds no members to those of SettingsObjectBase, and a
 * dictionary of reasons keyed by integer. The collection writes XML as LoyaltyAdjustmentReason
 * elements keyed by each reason's Id. Its binary form is a count followed by key and reason pairs,
 * and Read takes them back in the same order.
 */
namespace Pos
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Design;
    using System.Runtime.Serialization;
    using Syrator;
    using Syrator.Foundation;
    using Syrator.Settings;
    using Syrator.Settings.Common;

    /// <summary>
    /// Represents a loyalty adjustment reason.
    /// </summary>
    [Serializable]
    public class LoyaltyAdjustmentReason : SettingsObjectBase
    {
    }

    /// <summary>
    /// Represents a collection of <see cref="LoyaltyAdjustmentReason"/>s.
    /// </summary>
    [Serializable]
    [XmlSerializeKey("Id")]
    public class LoyaltyAdjustmentReasons : Dictionary<int, LoyaltyAdjustmentReason>, ISerialize, IXmlSerialize
    {
        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="LoyaltyAdjustmentReasons" /> class.</summary>
        public LoyaltyAdjustmentReasons()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LoyaltyAdjustmentReasons"/> class.
        /// </summary>
        /// <param name="info">The serialization information.</param>
        /// <param name="context">The serialization context.</param>
        public LoyaltyAdjustmentReasons(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Here the dictionary key comes from each reason's Id, whereas the binary Read takes
            // the key from the stream ahead of each reason.
            reader.ReadObjectDictionaryItems("LoyaltyAdjustmentReason", (LoyaltyAdjustmentReason k) => k.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("LoyaltyAdjustmentReason", this);
        }

        void ISerialize.Read(IReader reader)
        {
            // For example, a stream holding 2, then key 5 with its reason, then key 7 with its
            // reason, yields two entries keyed 5 and 7.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                int key = reader.ReadInt32();
                LoyaltyAdjustmentReason item = reader.ReadObject<LoyaltyAdjustmentReason>();
                // Existing entries are kept, and a key that is already present makes
                // Dictionary.Add throw ArgumentException.
                this.Add(key, item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Count);
            foreach (KeyValuePair<int, LoyaltyAdjustmentReason> item in this)
            {
                int key = item.Key;
                // Each key precedes its reason, the order Read expects.
                writer.WriteInt32(key);

                LoyaltyAdjustmentReason value = item.Value;
                writer.WriteObject(value);
            }
        }
    }
}
