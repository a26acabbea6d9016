// ReSharper disable once CheckNamespace
namespace Pos
{
    using System;
    using System.Collections.Generic;
    using Syrator.Foundation;

    /// <summary>
    /// Carries only the fields of SettingsObjectBase: id, entity id, deleted, locked and overridden
    /// flags, and name.
    /// </summary>
    [Serializable]
    public class RefundReason : SettingsObjectBase
    {
        public RefundReason()
        {
        }
    }

    /// <summary>
    /// Dictionary of refund reasons keyed by int, serializable in both the binary and the XML
    /// format.
    /// </summary>
    [Serializable]
    // ReSharper disable once TypeParameterCanBeVariant
    [XmlSerializeKey("Id")]
    public class RefundReasons : Dictionary<int, RefundReason>, ISerialize, IXmlSerialize
    {
        public RefundReasons()
        {
        }

        /// <summary>
        /// Deserialization constructor that hands the serialized state to the Dictionary base.
        /// </summary>
        public RefundReasons(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        #region ISerialize Members

        /// <summary>
        /// Each entry is an int key followed by the object, so the key comes from the stream and
        /// need not match the reason's own Id. A repeated key makes Add throw.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();

            for (var i = 0; i < count; i++)
            {
                var key = reader.ReadInt32();
                var value = reader.ReadObject<RefundReason>();
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (var pair in this)
            {
                writer.WriteInt32(pair.Key);
                writer.WriteObject(pair.Value);
            }
        }

        #endregion

        #region IXmlSerialize Members

        /// <summary>
        /// In XML the key is taken from each item's Id rather than stored separately.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectDictionaryItems("RefundReason", k => k.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("RefundReason", this);
        }

        #endregion
    }
}
