/*
 * Carries the outcome of a card payment as a value that outside code can only read, filled either
 * by one of the constructors or by one of two deserialization paths. The binary Read and Write
 * pair stores every field in one fixed order, after the base class's data. The XML Read and Write
 * pair stores each field as a named element with per-field defaults. The XML reader also accepts
 * two alternate element names, Token and ISSettled, which the writer never emits. Signature and
 * SignatureMimeType are not stored as fields of their own; they are looked up in AdditionalData on
 * each access.
 */
using System;

using Syrator;
using Syrator.Credit;
using Syrator.Foundation;

namespace Pos.State.Data
{
    /// <summary>
    /// Credit-card variant of ApplyPaymentInfo, tagged CreditCard. No property has a public setter,
    /// so changing any value means building a new instance.
    /// </summary>
    public class ApplyCreditCardPaymentInfo : ApplyPaymentInfo
    {
        #region Data Members

        [SerializeNull]
        string _acquirerReferenceData;
        [SerializeNative]
        [SerializeNull]
        [XmlSerializeNative]
        NameValuePairs _additionalData;
        [SerializeNull]
        string _authorizationCode;
        /// <summary>
        /// Keep this default in step with the defaultValue: false used for IsPreAuthTransaction in
        /// both XML methods below.
        /// </summary>
        [XmlSerializeDefault("false")]
        bool _isPreAuthTransaction;
        /// <summary>
        /// Nullable, and written with the null-aware decimal calls in both formats, so a null
        /// balance survives a round trip as null rather than 0.
        /// </summary>
        decimal? _balance;
        /// <summary>
        /// The XML default is true, while the field itself starts false after the parameterless
        /// constructor. A missing CardPresent element therefore reads back as true, not as the
        /// field's prior value.
        /// </summary>
        [XmlSerializeDefault("true")]
        bool _cardPresent;
        [XmlSerializeDefault("CardType.None")]
        CardType _cardType;
        [SerializeNull]
        string _cardHolderName;
        [SerializeNull]
        string _cardExpirationDate;
        /// <summary>
        /// The element name is IsSettled. Read(IXmlReader) also checks a second element spelled
        /// ISSettled, but only to turn the flag on.
        /// </summary>
        [XmlSerializeDefault("false")]
        [XmlSerializeName("IsSettled")]
        bool _isSettled;
        [SerializeNull]
        string _maskedCardNumber;
        [XmlSerializeDefault("MerchantAccountType.Standard")]
        MerchantAccountType _merchantAccountType;
        [SerializeNull]
        string _processData;
        [XmlSerializeDefault("0")]
        int _processTime;
        [SerializeNull]
        string _recordNumber;
        [SerializeNull]
        string _referenceNumber;
        [XmlSerializeDefault("0")]
        short _terminalTransactionNumber;

        #endregion

        #region Public Properties

        public bool IsPreAuthTransaction { get { return _isPreAuthTransaction; } }

        public string AcquirerReferenceData
        {
            get { return _acquirerReferenceData; }
        }

        public NameValuePairs AdditionalData
        {
            get { return _additionalData; }
        }

        public string AuthorizationCode
        {
            get { return _authorizationCode; }
        }

        public decimal? Balance
        {
            get { return _balance; }

        }

        public string CardExpirationDate
        {
            get { return _cardExpirationDate; }
        }

        public string CardHolderName
        {
            get { return _cardHolderName; }
        }

        public bool CardPresent
        {
            get { return _cardPresent; }
        }

        public CardType CardType
        {
            get { return _cardType; }
        }

        /// <summary>
        /// Has a private setter instead of a backing field, so the constructors and the Read
        /// methods assign it through the property.
        /// </summary>
        [SerializeNull]
        public string CardToken { get; private set; }

        public bool IsSettled
        {
            get { return _isSettled; }
        }

        public string MaskedCardNumber
        {
            get { return _maskedCardNumber; }
        }
        public MerchantAccountType MerchantAccountType
        {
            get { return _merchantAccountType; }
        }

        public string ProcessData
        {
            get { return _processData; }
        }

        public int ProcessTime
        {
            get { return _processTime; }
        }

        public string RecordNumber
        {
            get { return _recordNumber; }
        }

        public string ReferenceNumber
        {
            get { return _referenceNumber; }
        }

        /// <summary>
        /// Decoded again on every call from the base64 text in the Signature entry of
        /// AdditionalData, so each call returns a new array. Null AdditionalData, a missing entry
        /// or a blank value all give null. Text that is not valid base64 makes
        /// Convert.FromBase64String throw a FormatException.
        /// </summary>
        public byte[] Signature
        {
            get
            {
                var value = _additionalData?.GetValue("Signature");

                return(string.IsNullOrWhiteSpace(value) ?
                    null :
                    Convert.FromBase64String(value));
            }
        }

        public string SignatureMimeType
        {
            // Returns null when AdditionalData is null. Otherwise returns whatever GetValue gives
            // for the SignatureMimeType key.
            get { return _additionalData?.GetValue("SignatureMimeType"); }
        }

        public short TerminalTransactionNumber
        {
            get { return _terminalTransactionNumber; }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Sets Type to CreditCard and leaves every field at its zero value, so CardPresent is
        /// false and CardType is the enum's zero value until a Read or another constructor fills
        /// them.
        /// </summary>
        public ApplyCreditCardPaymentInfo()
            : base(ApplyPaymentInfoType.CreditCard) { }


        /// <summary>
        /// Initializes an instance of the ApplyCreditCardPaymentInfo class
        /// </summary>
        public ApplyCreditCardPaymentInfo(
            MerchantAccountType merchantAccountType,
            CardType cardType,
            string maskedCardNumber,
            string cardExpirationDate,
            string cardHolderName,
            bool cardPresent,
            string authorizationCode,
            string referenceNumber,
            string acquirerReferenceData,
            string recordNumber,
            string processData,
            NameValuePairs additionalData,
            bool isSettled,
            decimal? balance,
            short terminalTransactionNumber,
            int processTime,
            string cardToken)
            : this()
        {
            _merchantAccountType = merchantAccountType;
            _cardType = cardType;
            _maskedCardNumber = maskedCardNumber;
            _cardExpirationDate = cardExpirationDate;
            _cardHolderName = cardHolderName;
            _cardPresent = cardPresent;
            _authorizationCode = authorizationCode;
            _referenceNumber = referenceNumber;
            _acquirerReferenceData = acquirerReferenceData;
            _recordNumber = recordNumber;
            _processData = processData;
            _additionalData = additionalData;
            _isSettled = isSettled;
            _balance = balance;
            _terminalTransactionNumber = terminalTransactionNumber;
            _processTime = processTime;
            // Because the chain passes through this() first, Type is already CreditCard when these
            // assignments run. IsPreAuthTransaction stays false through this overload.
            CardToken = cardToken;
        }

        /// <summary>
        /// Initializes an instance of the ApplyCreditCardPaymentInfo class
        /// </summary>
        public ApplyCreditCardPaymentInfo(
            MerchantAccountType merchantAccountType,
            CardType cardType,
            string maskedCardNumber,
            string cardExpirationDate,
            string cardHolderName,
            bool cardPresent,
            string authorizationCode,
            string referenceNumber,
            string acquirerReferenceData,
            string recordNumber,
            string processData,
            NameValuePairs additionalData,
            bool isSettled,
            decimal? balance,
            short terminalTransactionNumber,
            int processTime,
            string cardToken,
            bool isPreAuthTransaction)
            : this(
               merchantAccountType,
               cardType,
               maskedCardNumber,
               cardExpirationDate,
               cardHolderName,
               cardPresent,
               authorizationCode,
               referenceNumber,
               acquirerReferenceData,
               recordNumber,
               processData,
               additionalData,
               isSettled,
               balance,
               terminalTransactionNumber,
               processTime,
               cardToken
               )
        {
            // The only field beyond the 17-argument overload, which runs in full before this line.
            _isPreAuthTransaction = isPreAuthTransaction;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Reads must follow exactly the order in which Write(IWriter) emits the fields, base data
        /// first. Swapping any two lines shifts every later value onto the wrong field.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            _acquirerReferenceData = reader.ReadStringNull();
            _additionalData = SerializeHelper.ReadNameValuePairsNull(reader);
            _authorizationCode = reader.ReadStringNull();
            _balance = reader.ReadDecimalNull();
            _cardPresent = reader.ReadBoolean();
            // Enums travel as a single byte here and at MerchantAccountType, so only values 0 to
            // 255 survive the binary round trip.
            _cardType = (CardType)reader.ReadByte();
            _cardHolderName = reader.ReadStringNull();
            _cardExpirationDate = reader.ReadStringNull();
            _isSettled = reader.ReadBoolean();
            _maskedCardNumber = reader.ReadStringNull();
            _merchantAccountType = (MerchantAccountType)reader.ReadByte();
            _processData = reader.ReadStringNull();
            _processTime = reader.ReadInt32();
            _recordNumber = reader.ReadStringNull();
            _referenceNumber = reader.ReadStringNull();
            _terminalTransactionNumber = reader.ReadInt16();
            CardToken = reader.ReadStringNull();
            // Last in both Read and Write; any field added to the binary form has to be placed at
            // the same position in both methods.
            _isPreAuthTransaction = reader.ReadBoolean();
        }

        /// <summary>
        /// Mirrors Read(IReader) field for field; see the ordering rule there.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteStringNull(_acquirerReferenceData);
            SerializeHelper.WriteNameValuePairsNull(writer, _additionalData);
            writer.WriteStringNull(_authorizationCode);
            writer.WriteDecimalNull(_balance);
            writer.WriteBoolean(_cardPresent);
            writer.WriteByte((byte)_cardType);
            writer.WriteStringNull(_cardHolderName);
            writer.WriteStringNull(_cardExpirationDate);
            writer.WriteBoolean(_isSettled);
            writer.WriteStringNull(_maskedCardNumber);
            writer.WriteByte((byte)_merchantAccountType);
            writer.WriteStringNull(_processData);
            writer.WriteInt32(_processTime);
            writer.WriteStringNull(_recordNumber);
            writer.WriteStringNull(_referenceNumber);
            writer.WriteInt16(_terminalTransactionNumber);
            writer.WriteStringNull(CardToken);
            writer.WriteBoolean(_isPreAuthTransaction);
        }

        #region Xml

        /// <summary>
        /// Most string and nullable fields pass their current value as the fallback, so a missing
        /// element leaves them unchanged. CardPresent, CardType, IsSettled, MerchantAccountType,
        /// ProcessTime, TerminalTransactionNumber and IsPreAuthTransaction use fixed defaults
        /// instead, so a missing element resets them. For example, a missing CardPresent yields
        /// true even if the field held false.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            _acquirerReferenceData = reader.ReadString("AcquirerReferenceData", _acquirerReferenceData);
            _additionalData = reader.ReadNameValuePairs("AdditionalData", _additionalData);
            _authorizationCode = reader.ReadString("AuthorizationCode", _authorizationCode);
            _balance = reader.ReadDecimalNull("Balance", _balance);
            _cardPresent = reader.ReadBoolean("CardPresent", defaultValue: true);
            _cardType = reader.ReadEnum("CardType", CardType.None);
            _cardHolderName = reader.ReadString("CardHolderName", _cardHolderName);
            _cardExpirationDate = reader.ReadString("CardExpirationDate", _cardExpirationDate);
            _isSettled = reader.ReadBoolean("IsSettled", defaultValue: false);
            _maskedCardNumber = reader.ReadString("MaskedCardNumber", _maskedCardNumber);
            _merchantAccountType = reader.ReadEnum("MerchantAccountType", MerchantAccountType.Standard);
            _processData = reader.ReadString("ProcessData", _processData);
            _processTime = reader.ReadInt32("ProcessTime", 0);
            _recordNumber = reader.ReadString("RecordNumber", _recordNumber);
            _referenceNumber = reader.ReadString("ReferenceNumber", _referenceNumber);
            _terminalTransactionNumber = reader.ReadInt16("TerminalTransactionNumber", 0);
            CardToken = reader.ReadString("CardToken", CardToken);
            _isPreAuthTransaction = reader.ReadBoolean("IsPreAuthTransaction", defaultValue: false);

            // Runs after CardToken has been read. When CardToken is null, empty or whitespace, the
            // value of a Token element is tried instead; if Token is also absent, CardToken stays
            // as it was.
            if(string.IsNullOrWhiteSpace(CardToken))
            {
                CardToken = reader.ReadString("Token", CardToken);
            }

            // Can only raise the flag. If IsSettled is absent (false) and ISSettled is true, the
            // result is true; if IsSettled is true, ISSettled is never consulted.
            if(!_isSettled && reader.ReadBoolean("ISSettled", defaultValue: false))
            { _isSettled = true; }
        }

        /// <summary>
        /// Writes only the primary element names, so XML produced here never contains Token or
        /// ISSettled. The signature travels inside AdditionalData.
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteString("AcquirerReferenceData", _acquirerReferenceData);
            writer.WriteNameValuePairs("AdditionalData", _additionalData);
            writer.WriteString("AuthorizationCode", _authorizationCode);
            writer.WriteDecimalNull("Balance", _balance);
            writer.WriteBoolean("CardPresent", _cardPresent, defaultValue: true);
            writer.WriteEnum("CardType", _cardType, CardType.None);
            writer.WriteString("CardHolderName", _cardHolderName);
            writer.WriteString("CardExpirationDate", _cardExpirationDate);
            writer.WriteBoolean("IsSettled", _isSettled, defaultValue: false);
            writer.WriteString("MaskedCardNumber", _maskedCardNumber);
            writer.WriteEnum("MerchantAccountType", _merchantAccountType, MerchantAccountType.Standard);
            writer.WriteString("ProcessData", _processData);
            writer.WriteInt32("ProcessTime", _processTime, defaultValue: 0);
            writer.WriteString("RecordNumber", _recordNumber);
            writer.WriteString("ReferenceNumber", _referenceNumber);
            writer.WriteInt16("TerminalTransactionNumber", _terminalTransactionNumber, defaultValue: 0);
            writer.WriteString("CardToken", CardToken);
            writer.WriteBoolean("IsPreAuthTransaction", _isPreAuthTransaction, defaultValue: false);
        }

        #endregion

        #endregion
    }
}
