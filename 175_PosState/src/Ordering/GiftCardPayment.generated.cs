/*
 * Models a gift card tender on Payment with GiftCardPaymentDetail entries. Card identity and state
 * (account type, remaining balance, card number, presence, CVV, expiry, security code) sit on the
 * payment. Authorization code, reference number, process time and additional data are read back
 * from the details. The full constructor fills both, while the JSON constructor restores only the
 * payment-level fields. CreatePaymentDetail supplies later adjustments without processor data, and
 * the IEditableGiftCardPayment setters update payment fields directly or detail fields through
 * SetValueOfFirstDetail.
 */
using System;
using System.Xml.Serialization;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using Syrator;
using Syrator.Credit;
using Pos.State.Ordering;
using Newtonsoft.Json;

namespace Pos.State.Ordering
{
    public class GiftCardPayment : Payment<GiftCardPaymentDetail>, IEditableGiftCardPayment
    {
        public MerchantAccountType AccountType { get; private set; }
        /// <summary>
        /// Read from the details, not from the additionalData handed to the base constructor. The
        /// full constructor passes the same object to both.
        /// </summary>
        public NameValuePairs AdditionalData { get { return GetFirstOrDefaultDetailValue(i => i.AdditionalData); } }
        public string AuthorizationCode { get { return GetFirstOrDefaultDetailValue(i => i.AuthorizationCode); } }
        /// <summary>
        /// Matches the 0 fallback in the XML reader and the 0 default in the XML writer.
        /// </summary>
        [XmlSerializeDefault("0")]
        public decimal BalanceRemaining { get; set; }
        [SerializeNull]
        public string CardNumber { get; private set; }
        public bool CardPresent { get; private set; }
        [SerializeNull]
        public string Cvv { get; private set; }
        [SerializeNull]
        public string ExpirationDate { get; private set; }
        /// <summary>
        /// Gives an explicit 0 when no detail value is found.
        /// </summary>
        public int ProcessTime { get { return GetFirstOrDefaultDetailValue(i => i.ProcessTime, defaultValue: 0); } }
        public string ReferenceNumber { get { return GetFirstOrDefaultDetailValue(i => i.ReferenceNumber); } }
        [SerializeNull]
        public string SecurityCode { get; private set; }

        public GiftCardPayment() : base(PaymentType.GiftCard, null, PaymentSource.Default) { }
        public GiftCardPayment(Int32 id, Int32 tenderId, Int32 tillNumber, Decimal amount, Decimal tipAmount, String authorizationCode, String referenceNumber,
            DateTime businessDate, DateTime paymentTime, String cardNumber, Decimal balanceRemaining, Int32 employeeId, MerchantAccountType accountType, Boolean cardPresent,
            Int32 processTime, NameValuePairs additionalData, string cvv, string expirationDate, string securityCode, PaymentSource source = PaymentSource.Default)
            : base(PaymentType.GiftCard, id, tenderId, businessDate, additionalData, source)
        {
            this.AccountType = accountType;
            this.BalanceRemaining = balanceRemaining;
            this.CardNumber = cardNumber;
            this.CardPresent = cardPresent;
            this.Cvv = cvv;
            this.ExpirationDate = expirationDate;
            this.SecurityCode = securityCode;
            // processTime and referenceNumber are stored only on this detail, which is where
            // ProcessTime and ReferenceNumber read them back.
            var paymentDetail = new GiftCardPaymentDetail(PaymentDetailAdjustmentType.Initial, this.GetNextDetailId(), amount, employeeId,
                paymentTime, tillNumber, tipAmount, authorizationCode, processTime, referenceNumber, additionalData, null, true);
            this.AddDetail(paymentDetail);
        }

        /// <summary>
        /// Json.NET entry point. Amount and processor data are not parameters here, so no detail is
        /// created.
        /// </summary>
        [JsonConstructor]
        public GiftCardPayment(
            Int32 id
            , Int32 tenderId
            , DateTime businessDate
            , NameValuePairs additionalData
            , MerchantAccountType accountType
            , Decimal balanceRemaining
            , String cardNumber
            , Boolean cardPresent
            , String cvv
            , String expirationDate
            , String securityCode
            , PaymentSource source = PaymentSource.Default) : base(PaymentType.GiftCard, id, tenderId, businessDate, additionalData, source)
        {
            this.AccountType = accountType;
            this.BalanceRemaining = balanceRemaining;
            this.CardNumber = cardNumber;
            this.CardPresent = cardPresent;
            this.Cvv = cvv;
            this.ExpirationDate = expirationDate;
            this.SecurityCode = securityCode;
        }

        public override IPayment Clone()
        {
            return BinarySerializer.Clone(this);
        }

        protected override PaymentDetail CreatePaymentDetail(PaymentDetailAdjustmentType adjustmentType, decimal amount, int employeeId, DateTime paymentTime, int tillNumber, bool finalized)
        {
            // Adjustment details carry a zero tip and process time, and null authorization code,
            // reference number and additional data. Unlike the card payments, there is no token to
            // copy.
            return new GiftCardPaymentDetail(adjustmentType, this.GetNextDetailId(), amount, employeeId, paymentTime, tillNumber, 0, null, 0, null, null, null, finalized);
        }

        /// <summary>
        /// Order must mirror Write: base, account type byte, balance, card number, presence flag,
        /// CVV, expiry, security code. The account type is cast from a byte, so its values must fit
        /// 0 to 255.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            this.AccountType = (MerchantAccountType)reader.ReadByte();
            this.BalanceRemaining = reader.ReadDecimal();
            this.CardNumber = reader.ReadStringNull();
            this.CardPresent = reader.ReadBoolean();
            this.Cvv = reader.ReadStringNull();
            this.ExpirationDate = reader.ReadStringNull();
            this.SecurityCode = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteByte((byte)this.AccountType);
            writer.WriteDecimal(this.BalanceRemaining);
            writer.WriteStringNull(this.CardNumber);
            writer.WriteBoolean(this.CardPresent);
            writer.WriteStringNull(this.Cvv);
            writer.WriteStringNull(this.ExpirationDate);
            writer.WriteStringNull(this.SecurityCode);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            this.AccountType = reader.ReadEnum<MerchantAccountType>("AccountType", this.AccountType);
            this.BalanceRemaining = reader.ReadDecimal("BalanceRemaining", 0M);
            // Fallbacks differ by field. Account type, card number and presence keep their current
            // values when the element is missing, balance falls back to 0, and CVV, expiry and
            // security code fall back to null.
            this.CardNumber = reader.ReadString("CardNumber", this.CardNumber);
            this.CardPresent = reader.ReadBoolean("CardPresent", this.CardPresent);
            this.Cvv = reader.ReadString("Cvv", null);
            this.ExpirationDate = reader.ReadString("ExpirationDate", null);
            this.SecurityCode = reader.ReadString("SecurityCode", null);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteEnum("AccountType", this.AccountType);
            writer.WriteDecimal("BalanceRemaining", this.BalanceRemaining, 0M);
            writer.WriteString("CardNumber", this.CardNumber);
            writer.WriteBoolean("CardPresent", this.CardPresent);
            writer.WriteString("Cvv", this.Cvv);
            writer.WriteString("ExpirationDate", this.ExpirationDate);
            writer.WriteString("SecurityCode", this.SecurityCode);
        }

        /// <summary>
        /// These setters cover detail values plus CVV, expiry and security code. Card number,
        /// presence and account type have no setter here, while BalanceRemaining has a public
        /// setter of its own.
        /// </summary>
        void IEditableGiftCardPayment.SetAdditionalData(NameValuePairs additionalData)
        {
            SetValueOfFirstDetail(i => i.AdditionalData = additionalData);
        }
        void IEditableGiftCardPayment.SetAuthorizationCode(string authorizationCode)
        {
            SetValueOfFirstDetail(i => i.AuthorizationCode = authorizationCode);
        }
        void IEditableGiftCardPayment.SetCvv(string cvv)
        {
            Cvv = cvv;
        }
        void IEditableGiftCardPayment.SetExpirationDate(string expirationDate)
        {
            ExpirationDate = expirationDate;
        }
        void IEditableGiftCardPayment.SetProcessTime(int processTime)
        {
            SetValueOfFirstDetail(i => i.ProcessTime = processTime);
        }
        void IEditableGiftCardPayment.SetReferenceNumber(string referenceNumber)
        {
            SetValueOfFirstDetail(i => i.ReferenceNumber = referenceNumber);
        }

        void IEditableGiftCardPayment.SetSecurityCode(string securityCode)
        {
            SecurityCode = securityCode;
        }
    }
}
