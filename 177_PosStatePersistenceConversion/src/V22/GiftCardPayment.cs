/*
 * Holds the older gift card payment layout so that XML stored in it can still be read. Card data
 * and the remaining balance live on the payment. The authorization code, processing time and
 * reference number live on its details, and the getters and setters for those three reach only the
 * first detail. The constructor builds a payment with a single Initial detail, and
 * CreatePaymentDetail makes each later detail without those three values. The binary and XML reads
 * must mirror their writes field for field.
 */
using Syrator;
using Syrator.Credit;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using Pos.State.Ordering;
using System;

namespace Pos.State.Persistence.Conversion.V22
{
    [SerializeIgnore]
    public class GiftCardPayment : Payment<GiftCardPaymentDetail>, IEditableGiftCardPayment
    {
        /// <summary>
        /// AccountType, CardNumber and CardPresent are set only by the constructor and the reads.
        /// </summary>
        public MerchantAccountType AccountType { get; private set; }

        public string AuthorizationCode
        {
           // Only the first detail's value is read, with null passed in as the fallback.
           get { return GetFirstOrDefaultDetailValue(i => i.AuthorizationCode, null); }
        }

        [XmlSerializeDefault("0")]
        public decimal BalanceRemaining { get; set; }

        public string CardNumber { get; private set; }

        public bool CardPresent { get; private set; }

        [SerializeNull]
        public string Cvv { get; private set; }

        [SerializeNull]
        public string ExpirationDate { get; private set; }

        public int ProcessTime
        {
            // Likewise taken from the first detail, with 0 as the fallback.
            get { return GetFirstOrDefaultDetailValue(i => i.ProcessTime, 0); }
        }

        public string ReferenceNumber
        {
            get { return GetFirstOrDefaultDetailValue(i => i.ReferenceNumber); }
        }

        [SerializeNull]
        public string SecurityCode { get; private set; }

        #region Constructors

        public GiftCardPayment()
            : base(PaymentType.GiftCard)
        {
        }

        /// <summary>
        /// id, tenderId, businessDate, additionalData and source go to the base payment; the card
        /// fields are kept here.
        /// </summary>
        public GiftCardPayment(int id, int tenderId, int tillNumber,
            decimal amount, decimal tipAmount, string authorizationCode, string referenceNumber,
            DateTime businessDate, DateTime paymentTime, string cardNumber,
            decimal balanceRemaining, int employeeId, MerchantAccountType accountType,
            bool cardPresent, int processTime, NameValuePairs additionalData, string cvv, string expirationDate, string securityCode, PaymentSource source = PaymentSource.Default)
            : base(PaymentType.GiftCard, id, tenderId, businessDate, additionalData, source)
        {
            AccountType = accountType;
            BalanceRemaining = balanceRemaining;
            CardNumber = cardNumber;
            CardPresent = cardPresent;
            Cvv = cvv;
            ExpirationDate = expirationDate;
            SecurityCode = securityCode;

            // Amount, tip, till, time, employee and the three first-detail fields all go onto one
            // Initial detail rather than onto the payment.
            GiftCardPaymentDetail detail = new GiftCardPaymentDetail(PaymentDetailAdjustmentType.Initial, GetNextDetailId(), amount, employeeId, paymentTime, tillNumber, tipAmount, authorizationCode, processTime, referenceNumber);
            AddDetail(detail);
        }

        #endregion

        #region ICloneable Members

        public override IPayment Clone()
        {
            return BinarySerializer.Clone(this);
        }
        #endregion

        protected override PaymentDetail CreatePaymentDetail(PaymentDetailAdjustmentType adjustmentType, decimal amount, int employeeId, DateTime paymentTime, int tillNumber, bool finalized)
        {
            // Later details carry a tip of 0, no authorization code, a process time of 0 and no
            // reference number, and the finalized flag is passed through unchanged.
            return new GiftCardPaymentDetail(adjustmentType, GetNextDetailId(), amount, employeeId, paymentTime, tillNumber, 0, null, 0, null, finalized);
        }

        #region ISerialize Members

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // The field order here must match Write exactly. The account type is stored as a
            // single byte, so its value must fit between 0 and 255.
            AccountType = (MerchantAccountType)reader.ReadByte();
            BalanceRemaining = reader.ReadDecimal();
            CardNumber = reader.ReadString();
            CardPresent = reader.ReadBoolean();
            // These three nullable strings must use the same ...Null calls that Write uses.
            Cvv = reader.ReadStringNull();
            ExpirationDate = reader.ReadStringNull();
            SecurityCode = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteByte((byte)AccountType);
            writer.WriteDecimal(BalanceRemaining);
            writer.WriteString(CardNumber);
            writer.WriteBoolean(CardPresent);
            writer.WriteStringNull(Cvv);
            writer.WriteStringNull(ExpirationDate);
            writer.WriteStringNull(SecurityCode);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            AccountType = reader.ReadEnum<MerchantAccountType>("AccountType", AccountType);
            // Falls back to 0 rather than to the current value, matching the 0 default passed in
            // Write.
            BalanceRemaining = reader.ReadDecimal("BalanceRemaining", 0);
            CardNumber = reader.ReadString("CardNumber", CardNumber);
            CardPresent = reader.ReadBoolean("CardPresent", CardPresent);
            Cvv = reader.ReadString("Cvv");
            ExpirationDate = reader.ReadString("ExpirationDate");
            SecurityCode = reader.ReadString("SecurityCode");
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteEnum("AccountType", AccountType);
            writer.WriteDecimal("BalanceRemaining", BalanceRemaining, 0);
            writer.WriteString("CardNumber", CardNumber);
            writer.WriteBoolean("CardPresent", CardPresent);
            writer.WriteString("Cvv", Cvv);
            writer.WriteString("ExpirationDate", ExpirationDate);
            writer.WriteString("SecurityCode", SecurityCode);
        }
        #endregion

        void IEditableGiftCardPayment.SetAuthorizationCode(string authorizationCode)
        {
            // Sets the value on the first detail only, which is where the getter reads it.
            SetValueOfFirstDetail(i => i.AuthorizationCode = authorizationCode);
        }

        void IEditableGiftCardPayment.SetCvv(string cvv)
        {
            // Card data such as this is stored on the payment itself, not on a detail.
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
