/*
 * Holds an old-format gift card payment as read from XML. Read fills the base Payment fields and
 * then eleven card fields from named elements, and Write emits the same elements in the same
 * order. The values are exposed only through read-only internal properties. OrderPaymentIntercept
 * and the gift card converters use these properties to build the new gift card payment and its
 * apply-payment info.
 */
using Syrator;
using Syrator.Credit;
using Syrator.Foundation;
using Syrator.Foundation.Serialization.Xml;
using Pos.State.Ordering;

namespace Pos.State.Persistence.Conversion.V15
{
    [SerializeIgnore]
    internal class GiftCardPayment : Payment
    {
        /// <summary>
        /// Passed through unchanged to both ApplyGiftCardPaymentInfo and the new GiftCardPayment.
        /// </summary>
        internal Syrator.Credit.MerchantAccountType AccountType
        {
            get { return _accountType; }
        }

        internal Syrator.NameValuePairs AdditionalData
        {
            get { return _additionalData; }
        }

        internal string AuthCode
        {
            get { return _authCode; }
        }

        /// <summary>
        /// The gift card converters use this amount as the payment amount, not the base Amount.
        /// </summary>
        internal decimal AuthorizedAmount
        {
            get { return _authorizedAmount; }
        }

        internal decimal BalanceRemaining
        {
            get { return _balanceRemaining; }
        }

        internal Pos.State.Ordering.GiftCard Card
        {
            get { return _card; }
        }

        internal bool CardPresent
        {
            get { return _cardPresent; }
        }

        internal string CvvResult
        {
            get { return _cvvResult; }
        }

        internal long ProcessTime
        {
            get { return _processTime; }
        }

        internal string RefNo
        {
            get { return _refNo; }
        }

        internal string SecurityCodeResult
        {
            get { return _securityCodeResult; }
        }

        /// <summary>
        /// Base fields are read first, then the card fields in the same order Write emits them.
        /// When adding a field, keep Read and Write in step.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            _accountType = reader.ReadEnum<Syrator.Credit.MerchantAccountType>("AccountType", _accountType);
            _additionalData = reader.ReadNameValuePairs("AdditionalData", _additionalData);
            _authCode = reader.ReadString("AuthCode", _authCode);
            _authorizedAmount = reader.ReadDecimal("AuthorizedAmount", _authorizedAmount);
            _balanceRemaining = reader.ReadDecimal("BalanceRemaining", _balanceRemaining);
            // Card is a nested object; the converters read Number, CVVData, Expiration and
            // SecurityCode from it.
            _card = reader.ReadObject<Pos.State.Ordering.GiftCard>("Card", _card);
            _cardPresent = reader.ReadBoolean("CardPresent", _cardPresent);
            _cvvResult = reader.ReadString("CvvResult", _cvvResult);
            // Stored as a 64-bit value, but the converters cast it to int. In C#'s default
            // unchecked context, a value above Int32.MaxValue keeps only its low 32 bits.
            _processTime = reader.ReadInt64("ProcessTime", _processTime);
            _refNo = reader.ReadString("RefNo", _refNo);
            _securityCodeResult = reader.ReadString("SecurityCodeResult", _securityCodeResult);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteEnum<Syrator.Credit.MerchantAccountType>("AccountType", _accountType);
            writer.WriteNameValuePairs("AdditionalData", _additionalData);
            writer.WriteString("AuthCode", _authCode);
            writer.WriteDecimal("AuthorizedAmount", _authorizedAmount);
            writer.WriteDecimal("BalanceRemaining", _balanceRemaining);
            writer.WriteObject<Pos.State.Ordering.GiftCard>("Card", _card);
            writer.WriteBoolean("CardPresent", _cardPresent);
            writer.WriteString("CvvResult", _cvvResult);
            writer.WriteInt64("ProcessTime", _processTime);
            writer.WriteString("RefNo", _refNo);
            writer.WriteString("SecurityCodeResult", _securityCodeResult);
        }

        /// <summary>
        /// These backing fields are assigned only in Read and have no setters, so an instance gets
        /// its values only from XML.
        /// </summary>
        private Syrator.Credit.MerchantAccountType _accountType;
        [XmlSerializeNative]
        private Syrator.NameValuePairs _additionalData;
        private string _authCode;
        private decimal _authorizedAmount;
        private decimal _balanceRemaining;
        private Pos.State.Ordering.GiftCard _card;
        private bool _cardPresent;
        private string _cvvResult;
        private long _processTime;
        private string _refNo;
        private string _securityCodeResult;
    }
}
