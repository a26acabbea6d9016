/*
 * Holds the details of a gift card payment that outside code can only read, set through the
 * constructor or deserialization. The binary pair writes each field in one fixed order after the
 * base class's data. Most of those fields are written with the null-aware calls. The card number
 * and the balance are written with the plain ones. In XML, several fields fall back to fixed
 * defaults when their element is absent, and the rest keep their current value.
 */
using Syrator;
using Syrator.Credit;
using Syrator.Foundation;

namespace Pos.State.Data
{
    /// <summary>
    /// Gift card variant of ApplyPaymentInfo, tagged GiftCard.
    /// </summary>
    public class ApplyGiftCardPaymentInfo : ApplyPaymentInfo
    {
        #region Data Members

        [SerializeNative]
        [SerializeNull]
        [XmlSerializeNative]
        NameValuePairs _additionalData;
        [SerializeNull]
        string _authorizationCode;
        /// <summary>
        /// Unlike the credit card class, the balance here is a plain decimal, so it cannot be null.
        /// In XML a missing Balance element reads as 0.
        /// </summary>
        [XmlSerializeDefault("0")]
        decimal _balance;
        /// <summary>
        /// Carries no SerializeNull attribute, and the binary methods use ReadString and
        /// WriteString for it rather than the null-aware variants used for the other strings.
        /// </summary>
        string _cardNumber;
        [XmlSerializeDefault("true")]
        bool _cardPresent;
        [SerializeNull]
        string _cvv;
        [SerializeNull]
        string _expirationDate;
        [XmlSerializeDefault("MerchantAccountType.Standard")]
        MerchantAccountType _merchantAccountType;
        [XmlSerializeDefault("0")]
        int _processTime;
        [SerializeNull]
        string _referenceNumber;
        [SerializeNull]
        string _securityCode;
        [XmlSerializeDefault("0")]
        short _terminalTransactionNumber;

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

        public decimal Balance
        {
            get { return _balance; }
        }

        public string CardNumber
        {
            get { return _cardNumber; }
        }

        public bool CardPresent
        {
            get { return _cardPresent; }
        }

        public string Cvv
        {
            get { return _cvv; }
        }

        public string ExpirationDate
        {
            get { return _expirationDate; }
        }

        public MerchantAccountType MerchantAccountType
        {
            get { return _merchantAccountType; }
        }

        public int ProcessTime
        {
            get { return _processTime; }
        }

        public string ReferenceNumber
        {
            get { return _referenceNumber; }
        }

        public string SecurityCode
        {
            get { return _securityCode; }
        }
        
        public short TerminalTransactionNumber
        {
            get { return _terminalTransactionNumber; }
        }

        #endregion

        #region Construction


        /// <summary>
        /// Sets Type to GiftCard with every field at its zero value, so Balance is 0 and
        /// CardPresent is false until filled.
        /// </summary>
        public ApplyGiftCardPaymentInfo()
            : base(ApplyPaymentInfoType.GiftCard) { }

        /// <summary>
        /// Initializes an instance of the ApplyGiftCardPaymentInfo class
        /// </summary>
        public ApplyGiftCardPaymentInfo(
            MerchantAccountType merchantAccountType,
            string cardNumber,
            bool cardPresent,
            string authorizationCode,
            string referenceNumber,
            NameValuePairs additionalData,
            decimal balance,
            short terminalTransactionNumber,
            int processTime,
            string cvv,
            string expirationDate,
            string securityCode)
            : this()
        {
            // The assignment order differs from the parameter order but has no effect. Each
            // argument goes to its own field.
            _cvv = cvv;
            _expirationDate = expirationDate;
            _merchantAccountType = merchantAccountType;
            _securityCode = securityCode;

            _cardNumber = cardNumber;
            _cardPresent = cardPresent;
            _authorizationCode = authorizationCode;
            _referenceNumber = referenceNumber;
            _additionalData = additionalData;
            _balance = balance;
            _terminalTransactionNumber = terminalTransactionNumber;
            _processTime = processTime;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// The order must match Write(IWriter) exactly, base data first.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            _additionalData = SerializeHelper.ReadNameValuePairsNull(reader);
            _authorizationCode = reader.ReadStringNull();
            // Plain ReadDecimal, matching WriteDecimal in Write(IWriter). This field has no null
            // marker in the stream.
            _balance = reader.ReadDecimal();
            // Paired with writer.WriteString in Write(IWriter). Changing one side to the
            // null-aware form without the other breaks the layout for every later field.
            _cardNumber = reader.ReadString();
            _cardPresent = reader.ReadBoolean();
            _cvv = reader.ReadStringNull();
            _expirationDate = reader.ReadStringNull();
            _merchantAccountType = (MerchantAccountType)reader.ReadByte();
            _processTime = reader.ReadInt32();
            _referenceNumber = reader.ReadStringNull();
            _securityCode = reader.ReadStringNull();
            _terminalTransactionNumber = reader.ReadInt16();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            SerializeHelper.WriteNameValuePairsNull(writer, _additionalData);
            writer.WriteStringNull(_authorizationCode);
            writer.WriteDecimal(_balance);
            writer.WriteString(_cardNumber);
            writer.WriteBoolean(_cardPresent);
            writer.WriteStringNull(_cvv);
            writer.WriteStringNull(_expirationDate);
            writer.WriteByte((byte)_merchantAccountType);
            writer.WriteInt32(_processTime);
            writer.WriteStringNull(_referenceNumber);
            writer.WriteStringNull(_securityCode);
            writer.WriteInt16(_terminalTransactionNumber);
        }

        #region Xml

        /// <summary>
        /// Balance, CardPresent, MerchantAccountType, ProcessTime and TerminalTransactionNumber
        /// reset to fixed defaults when their elements are missing. The string fields and
        /// AdditionalData keep their current values instead.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            _additionalData = reader.ReadNameValuePairs("AdditionalData", _additionalData);
            _authorizationCode = reader.ReadString("AuthorizationCode", _authorizationCode);
            _balance = reader.ReadDecimal("Balance", 0m);
            _cardNumber = reader.ReadString("CardNumber", _cardNumber);
            _cardPresent = reader.ReadBoolean("CardPresent", defaultValue: true);
            _cvv = reader.ReadString("Cvv", _cvv);
            _expirationDate = reader.ReadString("ExpirationDate", _expirationDate);
            _merchantAccountType = reader.ReadEnum("MerchantAccountType", MerchantAccountType.Standard);
            _processTime = reader.ReadInt32("ProcessTime", 0);
            _referenceNumber = reader.ReadString("ReferenceNumber", _referenceNumber);
            _securityCode = reader.ReadString("SecurityCode", _securityCode);
            _terminalTransactionNumber = reader.ReadInt16("TerminalTransactionNumber", 0);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteNameValuePairs("AdditionalData", _additionalData);
            writer.WriteString("AuthorizationCode", _authorizationCode);
            // Passes 0m as the default, matching the 0m used when reading and the
            // XmlSerializeDefault("0") on the field.
            writer.WriteDecimal("Balance", _balance, 0m);
            writer.WriteString("CardNumber", _cardNumber);
            writer.WriteBoolean("CardPresent", _cardPresent, defaultValue: true);
            writer.WriteString("Cvv", _cvv);
            writer.WriteString("ExpirationDate", _expirationDate);
            writer.WriteEnum("MerchantAccountType", _merchantAccountType, MerchantAccountType.Standard);
            writer.WriteInt32("ProcessTime", _processTime, defaultValue: 0);
            writer.WriteString("ReferenceNumber", _referenceNumber);
            writer.WriteString("SecurityCode", _securityCode);
            writer.WriteInt16("TerminalTransactionNumber", _terminalTransactionNumber, defaultValue: 0);
        }

        #endregion

        #endregion
    }
}
