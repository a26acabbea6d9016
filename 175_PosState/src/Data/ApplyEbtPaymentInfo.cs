/*
 * Holds the result details of an EBT card payment and converts them to and from the binary and XML
 * formats used by the ApplyPaymentInfo hierarchy. Values come in once, through the long
 * constructor or the Read overrides, and are exposed through read-only properties. CardToken alone
 * is an auto-property with a private setter. The binary Read and Write walk the fields in one
 * fixed order that must match on both sides. The XML Read also accepts two older element names.
 * Signature data has no field of its own and is pulled from the AdditionalData pairs on demand.
 */
namespace Pos.State.Data
{
    using Syrator;
    using Syrator.Foundation;
    using Syrator.Foundation.Serialization;
    using Syrator.Credit;
    using System;

    public class ApplyEbtPaymentInfo : ApplyPaymentInfo
    {
        [SerializeNative]
        [SerializeNull]
        [XmlSerializeNative]
        private NameValuePairs _additionalData;

        [SerializeNull]
        private string _authorizationCode;

        /// <summary>
        /// Nullable, so a missing balance stays distinct from a zero balance. Both serializers use
        /// their null-aware decimal calls for it.
        /// </summary>
        private decimal? _balance;

        /// <summary>
        /// XML default is true, so a missing CardPresent element reads as card present, and Write
        /// passes true as its default too.
        /// </summary>
        [XmlSerializeDefault("true")]
        private bool _cardPresent;

        [XmlSerializeDefault("CardType.None")]
        private CardType _cardType;

        [SerializeNull]
        private string _cardHolderName;

        [SerializeNull]
        private string _cardExpirationDate;

        /// <summary>
        /// The name is given explicitly so it stays distinct from the legacy ISSettled element that
        /// the XML Read also checks.
        /// </summary>
        [XmlSerializeDefault("false")]
        [XmlSerializeName("IsSettled")]
        private bool _isSettled;

        [SerializeNull]
        private string _maskedCardNumber;

        [XmlSerializeDefault("MerchantAccountType.Standard")]
        private MerchantAccountType _merchantAccountType;

        [SerializeNull]
        private string _processData;

        [XmlSerializeDefault("0")]
        private int _processTime;

        [SerializeNull]
        private string _recordNumber;

        [SerializeNull]
        private string _referenceNumber;

        [XmlSerializeDefault("0")]
        private short _terminalTransactionNumber;

        /// <summary>
        /// Sets the payment kind to Ebt. The full constructor chains here before assigning its
        /// values.
        /// </summary>
        public ApplyEbtPaymentInfo()
            : base(ApplyPaymentInfoType.Ebt)
        {
        }

        /// <summary>
        /// Parameter order differs from the serialized field order, so adding a field means editing
        /// both lists separately. cardToken goes through the private setter of CardToken.
        /// </summary>
        public ApplyEbtPaymentInfo(
            MerchantAccountType merchantAccountType,
            CardType cardType,
            string maskedCardNumber,
            string cardExpirationDate,
            string cardHolderName,
            bool cardPresent,
            string authorizationCode,
            string referenceNumber,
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
            _recordNumber = recordNumber;
            _processData = processData;
            _additionalData = additionalData;
            _isSettled = isSettled;
            _balance = balance;
            _terminalTransactionNumber = terminalTransactionNumber;
            _processTime = processTime;
            this.CardToken = cardToken;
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

        public decimal? Balance
        {
            get
            {
                return _balance;
            }
        }

        public string CardExpirationDate
        {
            get
            {
                return _cardExpirationDate;
            }
        }

        public string CardHolderName
        {
            get
            {
                return _cardHolderName;
            }
        }

        public bool CardPresent
        {
            get
            {
                return _cardPresent;
            }
        }

        public CardType CardType
        {
            get
            {
                return _cardType;
            }
        }

        /// <summary>
        /// An auto-property rather than a backing field. It is the last value in the binary layout,
        /// and in XML it may come from either the CardToken or the Token element.
        /// </summary>
        [SerializeNull]
        public string CardToken
        {
            get;
            private set;
        }

        public bool IsSettled
        {
            get
            {
                return _isSettled;
            }
        }

        public string MaskedCardNumber
        {
            get
            {
                return _maskedCardNumber;
            }
        }

        public MerchantAccountType MerchantAccountType
        {
            get
            {
                return _merchantAccountType;
            }
        }

        public string ProcessData
        {
            get
            {
                return _processData;
            }
        }

        public int ProcessTime
        {
            get
            {
                return _processTime;
            }
        }

        public string RecordNumber
        {
            get
            {
                return _recordNumber;
            }
        }

        public string ReferenceNumber
        {
            get
            {
                return _referenceNumber;
            }
        }

        /// <summary>
        /// Decodes the base64 text stored under the Signature key of AdditionalData. Returns null
        /// when there is no additional data or the value is null, empty or whitespace. Text that is
        /// not valid base64 makes Convert.FromBase64String throw a FormatException. For example, a
        /// stored value of "AQID" yields the bytes 1, 2, 3.
        /// </summary>
        public byte[] Signature
        {
            get
            {
                var signatureString = _additionalData?.GetValue("Signature");
                if (!string.IsNullOrWhiteSpace(signatureString))
                {
                    return Convert.FromBase64String(signatureString);
                }
                return null;
            }
        }

        /// <summary>
        /// Returned straight from AdditionalData without decoding. It is null when there is no
        /// additional data.
        /// </summary>
        public string SignatureMimeType
        {
            get
            {
                return _additionalData?.GetValue("SignatureMimeType");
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
        /// Binary order after the base is: additional data, authorization code, balance, card
        /// present, card type, cardholder name, expiration date, settled flag, masked number,
        /// merchant account type, process data, process time, record number, reference number,
        /// terminal transaction number, card token. Each enum travels as one byte, so its values
        /// must fit in 0 to 255.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _additionalData = SerializeHelper.ReadNameValuePairsNull(reader);
            _authorizationCode = reader.ReadStringNull();
            _balance = reader.ReadDecimalNull();
            _cardPresent = reader.ReadBoolean();
            _cardType = (CardType) reader.ReadByte();
            _cardHolderName = reader.ReadStringNull();
            _cardExpirationDate = reader.ReadStringNull();
            _isSettled = reader.ReadBoolean();
            _maskedCardNumber = reader.ReadStringNull();
            _merchantAccountType = (MerchantAccountType) reader.ReadByte();
            _processData = reader.ReadStringNull();
            _processTime = reader.ReadInt32();
            _recordNumber = reader.ReadStringNull();
            _referenceNumber = reader.ReadStringNull();
            _terminalTransactionNumber = reader.ReadInt16();
            CardToken = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            SerializeHelper.WriteNameValuePairsNull(writer, _additionalData);
            writer.WriteStringNull(_authorizationCode);
            writer.WriteDecimalNull(_balance);
            writer.WriteBoolean(_cardPresent);
            writer.WriteByte((byte) _cardType);
            writer.WriteStringNull(_cardHolderName);
            writer.WriteStringNull(_cardExpirationDate);
            writer.WriteBoolean(_isSettled);
            writer.WriteStringNull(_maskedCardNumber);
            writer.WriteByte((byte) _merchantAccountType);
            writer.WriteStringNull(_processData);
            writer.WriteInt32(_processTime);
            writer.WriteStringNull(_recordNumber);
            writer.WriteStringNull(_referenceNumber);
            writer.WriteInt16(_terminalTransactionNumber);
            writer.WriteStringNull(CardToken);
        }

        /// <summary>
        /// String and nullable reads fall back to the current field value when the element is
        /// missing. The flags, enums and numbers fall back to the defaults named in their
        /// XmlSerializeDefault attributes.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _additionalData = reader.ReadNameValuePairs("AdditionalData", _additionalData);
            _authorizationCode = reader.ReadString("AuthorizationCode", _authorizationCode);
            _balance = reader.ReadDecimalNull("Balance", _balance);
            _cardPresent = reader.ReadBoolean("CardPresent", true);
            _cardType = reader.ReadEnum<CardType>("CardType", CardType.None);
            _cardHolderName = reader.ReadString("CardHolderName", _cardHolderName);
            _cardExpirationDate = reader.ReadString("CardExpirationDate", _cardExpirationDate);
            _isSettled = reader.ReadBoolean("IsSettled", false);
            _maskedCardNumber = reader.ReadString("MaskedCardNumber", _maskedCardNumber);
            _merchantAccountType = reader.ReadEnum<MerchantAccountType>("MerchantAccountType", MerchantAccountType.Standard);
            _processData = reader.ReadString("ProcessData", _processData);
            _processTime = reader.ReadInt32("ProcessTime", 0);
            _recordNumber = reader.ReadString("RecordNumber", _recordNumber);
            _referenceNumber = reader.ReadString("ReferenceNumber", _referenceNumber);
            _terminalTransactionNumber = reader.ReadInt16("TerminalTransactionNumber", 0);
            CardToken = reader.ReadString("CardToken", CardToken);
            // The older Token element is read only when CardToken is missing or blank, so a
            // non-blank CardToken always wins.
            if (string.IsNullOrWhiteSpace(CardToken))
            {
                CardToken = reader.ReadString("Token", CardToken);  // for backward compatibility
            }

            // The legacy ISSettled element can only turn the flag on. If IsSettled is already
            // true, or ISSettled is absent or false, the value from IsSettled stands.
            if (!_isSettled && reader.ReadBoolean("ISSettled", false))  // for backward compatibility
            {
                _isSettled = true;
            }
        }

        /// <summary>
        /// Writes only the current element names and never Token or ISSettled, so reading an old
        /// document and writing it again moves it to the new names.
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteNameValuePairs("AdditionalData", _additionalData);
            writer.WriteString("AuthorizationCode", _authorizationCode);
            writer.WriteDecimalNull("Balance", _balance);
            writer.WriteBoolean("CardPresent", _cardPresent, true);
            writer.WriteEnum("CardType", _cardType, CardType.None);
            writer.WriteString("CardHolderName", _cardHolderName);
            writer.WriteString("CardExpirationDate", _cardExpirationDate);
            writer.WriteBoolean("IsSettled", _isSettled, false);
            writer.WriteString("MaskedCardNumber", _maskedCardNumber);
            writer.WriteEnum("MerchantAccountType", _merchantAccountType, MerchantAccountType.Standard);
            writer.WriteString("ProcessData", _processData);
            writer.WriteInt32("ProcessTime", _processTime, 0);
            writer.WriteString("RecordNumber", _recordNumber);
            writer.WriteString("ReferenceNumber", _referenceNumber);
            writer.WriteInt16("TerminalTransactionNumber", _terminalTransactionNumber, 0);
            writer.WriteString("CardToken", CardToken);
        }
    }
}
