/*
 * Holds the details of a debit payment that outside code can only read, set through the
 * constructor or one of two deserializers. Binary Read and Write handle the fields in the same
 * fixed order after the base class's data. The XML pair maps each field to a named element. In
 * XML, a missing CardPresent element reads as true, while any other missing element keeps the
 * field's current value.
 */
using Syrator;
using Syrator.Foundation;

namespace Pos.State.Data
{
    /// <summary>
    /// Debit variant of ApplyPaymentInfo, tagged Debit. It has no Signature helpers and no
    /// alternate XML element names.
    /// </summary>
    public class ApplyDebitPaymentInfo : ApplyPaymentInfo
    {
        #region Data Members

        [SerializeNative]
        [SerializeNull]
        [XmlSerializeNative]
        NameValuePairs _additionalData;
        [SerializeNull]
        string _authorizationCode;
        [SerializeNull]
        string _cardHolderName;
        /// <summary>
        /// Keep this default in step with defaultValue: true in Read(IXmlReader) and
        /// Write(IXmlWriter).
        /// </summary>
        [XmlSerializeDefault("true")]
        bool _cardPresent;
        [SerializeNull]
        string _expirationDate;
        [SerializeNull]
        string _maskedCardNumber;

        #endregion

        #region Public Properties

        public NameValuePairs AdditionalData
        {
            get { return _additionalData; }
        }

        public string AuthorizationCode
        {
            get { return _authorizationCode; }
        }

        public string CardHolderName
        {
            get { return _cardHolderName; }
        }

        public bool CardPresent
        {
            get { return _cardPresent; }
        }

        /// <summary>
        /// Has a private setter, so only the constructor and the Read methods assign it.
        /// </summary>
        [SerializeNull]
        public string CardToken { get; private set; }

        public string ExpirationDate
        {
            get { return _expirationDate; }
        }
        
        public string MaskedCardNumber
        {
            get { return _maskedCardNumber; }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Sets Type to Debit. The fields stay null, and CardPresent stays false, until a Read or
        /// the other constructor runs.
        /// </summary>
        public ApplyDebitPaymentInfo()
            : base(ApplyPaymentInfoType.Debit) { }

        /// <summary>
        /// Initializes an instance of the ApplyDebitPaymentInfo class
        /// </summary>
        public ApplyDebitPaymentInfo(
            string maskedCardNumber,
            string expirationDate,
            string cardHolderName,
            bool cardPresent,
            string authorizationCode,
            NameValuePairs additionalData,
            string cardToken)
            : this()
        {
            // Assignment order here does not matter, unlike the fixed order in the Read and Write
            // methods below.
            _additionalData = additionalData;
            _authorizationCode = authorizationCode;
            _expirationDate = expirationDate;
            _cardPresent = cardPresent;
            _cardHolderName = cardHolderName;
            CardToken = cardToken;
            _maskedCardNumber = maskedCardNumber;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// The field order must match Write(IWriter) exactly. CardToken sits between CardPresent
        /// and ExpirationDate in both methods.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _additionalData = SerializeHelper.ReadNameValuePairsNull(reader);
            _authorizationCode = reader.ReadStringNull();
            _cardHolderName = reader.ReadStringNull();
            _cardPresent = reader.ReadBoolean();
            CardToken = reader.ReadStringNull();
            _expirationDate = reader.ReadStringNull();
            _maskedCardNumber = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            SerializeHelper.WriteNameValuePairsNull(writer, _additionalData);
            writer.WriteStringNull(_authorizationCode);
            writer.WriteStringNull(_cardHolderName);
            writer.WriteBoolean(_cardPresent);
            writer.WriteStringNull(CardToken);
            writer.WriteStringNull(_expirationDate);
            writer.WriteStringNull(_maskedCardNumber);
        }

        #region Xml

        /// <summary>
        /// Only CardPresent has a fixed default. Every other field falls back to its current value
        /// when its element is absent.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _additionalData = reader.ReadNameValuePairs("AdditionalData", _additionalData);
            _authorizationCode = reader.ReadString("AuthorizationCode", _authorizationCode);
            _cardHolderName = reader.ReadString("CardHolderName", _cardHolderName);
            _cardPresent = reader.ReadBoolean("CardPresent", defaultValue: true);
            CardToken = reader.ReadString("CardToken", CardToken);
            _expirationDate = reader.ReadString("ExpirationDate", _expirationDate);
            _maskedCardNumber = reader.ReadString("MaskedCardNumber", _maskedCardNumber);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteNameValuePairs("AdditionalData", _additionalData);
            writer.WriteString("AuthorizationCode", _authorizationCode);
            writer.WriteString("CardHolderName", _cardHolderName);
            writer.WriteBoolean("CardPresent", _cardPresent, defaultValue: true);
            writer.WriteString("CardToken", CardToken);
            writer.WriteString("ExpirationDate", _expirationDate);
            writer.WriteString("MaskedCardNumber", _maskedCardNumber);
        }

        #endregion

        #endregion
    }
}
