/*
 * Describes the extra data kept when a payment is adjusted, with a gift-card variant as the only
 * concrete kind. The abstract base fixes the payment kind at construction. It routes both the
 * binary ISerialize and the XML IXmlSerialize interfaces to protected virtual Read and Write
 * methods. The gift-card subclass overrides each one, calls the base first, then handles its own
 * four fields. A binary read must take the fields in exactly the order the matching Write emits
 * them. Static lookup tables in the base pair the XML name "GiftCard" with the subclass in both
 * directions.
 */
namespace Pos.State.Data
{
    using Syrator;
    using Syrator.Foundation;
    using Syrator.Foundation.Serialization;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// Gift-card adjustment details. The four values are set once through the constructor and
    /// exposed read-only; after construction only the serialization overrides change them.
    /// </summary>
    public class AdjustGiftCardPaymentInfo : AdjustPaymentInfo
    {
        [SerializeNative]
        [SerializeNull]
        [XmlSerializeNative]
        private NameValuePairs _additionalData;

        [SerializeNull]
        private string _authorizationCode;

        [SerializeNull]
        private string _referenceNumber;

        [XmlSerializeDefault("0")]
        private short _terminalTransactionNumber;

        /// <summary>
        /// Chains to the base with GiftCard, so Type is correct even when an instance is created
        /// empty and then filled by a Read call.
        /// </summary>
        public AdjustGiftCardPaymentInfo() : base(AdjustPaymentInfoType.GiftCard)
        {
        }

        /// <summary>
        /// Json.NET uses this constructor to build instances from JSON. It chains to the
        /// parameterless constructor first, so the payment kind is set before the fields are
        /// assigned.
        /// </summary>
        [JsonConstructor]
        public AdjustGiftCardPaymentInfo(
            string authorizationCode,
            string referenceNumber,
            short terminalTransactionNumber,
            NameValuePairs additionalData)
            : this()
        {
            _additionalData = additionalData;
            _authorizationCode = authorizationCode;
            _referenceNumber = referenceNumber;
            _terminalTransactionNumber = terminalTransactionNumber;
        }

        public NameValuePairs AdditionalData
        {
            get
            {
                return _additionalData;
            }
        }

        public string AuthorizationCode
        {
            get
            {
                return _authorizationCode;
            }
        }

        public string ReferenceNumber
        {
            get
            {
                return _referenceNumber;
            }
        }

        public short TerminalTransactionNumber
        {
            get
            {
                return _terminalTransactionNumber;
            }
        }

        /// <summary>
        /// Binary layout after the base is additional data, authorization code and reference number
        /// (each may be null), then a 16-bit terminal transaction number. Write below must keep the
        /// same order, or every later field is misread.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _additionalData = SerializeHelper.ReadNameValuePairsNull(reader);
            _authorizationCode = reader.ReadStringNull();
            _referenceNumber = reader.ReadStringNull();
            _terminalTransactionNumber = reader.ReadInt16();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            SerializeHelper.WriteNameValuePairsNull(writer, _additionalData);
            writer.WriteStringNull(_authorizationCode);
            writer.WriteStringNull(_referenceNumber);
            writer.WriteInt16(_terminalTransactionNumber);
        }

        /// <summary>
        /// Each read passes the current field value as the fallback, so a missing element keeps
        /// what the constructor set. The transaction number falls back to 0, matching its
        /// XmlSerializeDefault.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _additionalData = reader.ReadNameValuePairs("AdditionalData", _additionalData);
            _authorizationCode = reader.ReadString("AuthorizationCode", _authorizationCode);
            _referenceNumber = reader.ReadString("ReferenceNumber", _referenceNumber);
            _terminalTransactionNumber = reader.ReadInt16("TerminalTransactionNumber", 0);
        }

        /// <summary>
        /// Passes 0 as the default for the transaction number, the same value the XML Read falls
        /// back to.
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteNameValuePairs("AdditionalData", _additionalData);
            writer.WriteString("AuthorizationCode", _authorizationCode);
            writer.WriteString("ReferenceNumber", _referenceNumber);
            writer.WriteInt16("TerminalTransactionNumber", _terminalTransactionNumber, 0);
        }
    }

    [SerializeDerived(typeof(AdjustGiftCardPaymentInfo))]
    [XmlSerializeDerived(typeof(AdjustGiftCardPaymentInfo), "GiftCard")]
    public abstract class AdjustPaymentInfo : ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Both maps hold the single GiftCard entry and mirror each other and the
        /// XmlSerializeDerived attribute. A new subclass needs an entry in each, under the same
        /// name.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<string, Type> _xmlNameTypeMap = new Dictionary<string, Type>
        {
            { "GiftCard", typeof(AdjustGiftCardPaymentInfo) }
        };

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<Type, string> _xmlTypeNameMap = new Dictionary<Type, string>
        {
            { typeof(AdjustGiftCardPaymentInfo), "GiftCard" }
        };

        /// <summary>
        /// No Read or Write here writes or reads this value. It comes only from the subclass
        /// constructor.
        /// </summary>
        private readonly AdjustPaymentInfoType _type;

        protected AdjustPaymentInfo(AdjustPaymentInfoType type)
        {
            _type = type;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<string, Type> XmlNameTypeMap => _xmlNameTypeMap;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<Type, string> XmlTypeNameMap => _xmlTypeNameMap;

        public AdjustPaymentInfoType Type
        {
            get
            {
                return _type;
            }
        }

        /// <summary>
        /// The explicit interface members forward to the protected virtuals, so subclasses can
        /// extend serialization while callers only see the interfaces.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }

        /// <summary>
        /// The base has no serialized state of its own, so overrides that call base.Read or
        /// base.Write add nothing before their own fields.
        /// </summary>
        protected virtual void Read(IReader reader) { }

        protected virtual void Write(IWriter writer) { }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Read(reader);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            Write(writer);
        }

        protected virtual void Read(IXmlReader reader) { }
        protected virtual void Write(IXmlWriter writer) { }
    }
}
