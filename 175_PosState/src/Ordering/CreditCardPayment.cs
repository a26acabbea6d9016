/*
 * Models a credit card tender on CardPayment. Its data is split between payment-level values
 * (account type, card type, balance, settled and pre-auth flags) and per-entry processor data held
 * in CreditCardPaymentDetail. The full constructor builds the initial detail and tags its
 * authorization code for pre-auth sales. CreatePaymentDetail builds later adjustment details that
 * carry only amounts and the card token. The read-only properties pull processor data back out of
 * the details, and the explicit IEditableCreditCardPayment setters push it in through
 * SetValueOfFirstDetail, except the card token, which is set on every entry.
 */
using System;
using System.Linq;
using Syrator;
using Syrator.Credit;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;

namespace Pos.State.Ordering
{
    public class CreditCardPayment : CardPayment<CreditCardPaymentDetail>, IEditableCreditCardPayment
    {
        /// <summary>
        /// Appended to the authorization code of a pre-auth initial detail. The constructor's
        /// Contains check looks for it so the tag is never added twice.
        /// </summary>
        private const string preAuthNotation = "PreAuth Transaction";

        public MerchantAccountType AccountType { get; private set; }

        public string AcquirerReferenceData
        {
            // Read through GetFirstOrDefaultDetailValue, as are ProcessData, ProcessTime and
            // RecordNumber. ReferenceNumber below takes a different route.
            get { return this.GetFirstOrDefaultDetailValue(i => i.AcquirerReferenceData); }
        }

        /// <summary>
        /// The XML reader and writer both use null as the default here, so an absent Balance
        /// element reads back as null.
        /// </summary>
        [XmlSerializeDefault("null")]
        public decimal? Balance { get; set; }

        public CardType CardType { get; private set; }
        /// <summary>
        /// Matches the XML reader's fallback of true, so a payment whose element is missing is
        /// treated as settled.
        /// </summary>
        [XmlSerializeDefault("true")]
        public bool IsSettled { get; set; }
        [XmlSerializeDefault("false")]
        public bool IsPreAuthTransaction { get; set; }

        public string ProcessData
        {
            get { return this.GetFirstOrDefaultDetailValue(i => i.ProcessData); }
        }

        public int ProcessTime
        {
            get { return this.GetFirstOrDefaultDetailValue(i => i.ProcessTime); }
        }

        public string RecordNumber
        {
            get { return this.GetFirstOrDefaultDetailValue(i => i.RecordNumber); }
        }

        public string ReferenceNumber
        {
            get
            {
                // Scans the whole list for the latest entry with a non-empty reference number. For
                // example, details holding "", "R1", null and "R2" give "R2". If no entry has one,
                // the result is null.
                return DetailList.Where(i => !string.IsNullOrEmpty(i.ReferenceNumber))?.LastOrDefault()?.ReferenceNumber;
            }
        }

        public CreditCardPayment() : base(PaymentType.CreditCard) { }

        public CreditCardPayment(Int32 id, Int32 tenderId, Int32 tillNumber, Decimal amount, Decimal tipAmount, String authorizationCode,
            String referenceNumber, String acquirerReferenceData, String recordNumber,
            DateTime businessDate, DateTime paymentTime, Int32 employeeId, MerchantAccountType accountType, Boolean cardPresent, CardType cardType,
            String cardHolderName, Int32 processTime, String processData, Boolean isSettled, Decimal? balance, String cardToken,
            String expirationDate, NameValuePairs additionalData, String maskedCardNumber, Byte[] signature = null,
            String signatureMimeType = null, PaymentSource source = PaymentSource.Default, bool isPreAuthTransaction = false)
            : base(PaymentType.CreditCard, id, tenderId, tillNumber, amount, tipAmount, authorizationCode, businessDate, paymentTime,
                employeeId, cardPresent, cardHolderName, expirationDate, additionalData, maskedCardNumber, source)
        {
            this.AccountType = accountType;
            this.Balance = balance;
            this.CardType = cardType;
            IsSettled = isSettled;
            IsPreAuthTransaction = isPreAuthTransaction;
            var paymentDetail = new CreditCardPaymentDetail(PaymentDetailAdjustmentType.Initial, this.GetNextDetailId(), amount, employeeId,
                paymentTime, tillNumber, tipAmount, acquirerReferenceData, authorizationCode, processData, processTime, recordNumber,
                referenceNumber, signature, signatureMimeType, cardToken);
            // Example: code "A1" on a pre-auth sale becomes "A1 PreAuth Transaction". A code that
            // already contains the tag is left unchanged.
            if (isPreAuthTransaction && !paymentDetail.AuthorizationCode.Contains(preAuthNotation))
                paymentDetail.AuthorizationCode = $"{paymentDetail.AuthorizationCode} {preAuthNotation}";
            this.AddDetail(paymentDetail);
        }

        /// <summary>
        /// Used by Json.NET. It passes amount, tip and authorization code to the base but adds no
        /// CreditCardPaymentDetail itself, and IsPreAuthTransaction keeps its default of false.
        /// </summary>
        [Newtonsoft.Json.JsonConstructor]
        public CreditCardPayment(Int32 id, Int32 tenderId, Int32 tillNumber, Decimal amount, Decimal tipAmount, String authorizationCode,
            DateTime businessDate, DateTime paymentTime, Int32 employeeId, MerchantAccountType accountType, Boolean cardPresent, CardType cardType,
            String cardHolderName, Boolean isSettled, Decimal? balance, String expirationDate, NameValuePairs additionalData, String maskedCardNumber,
            PaymentSource source = PaymentSource.Default)
            : base(PaymentType.CreditCard, id, tenderId, tillNumber, amount, tipAmount, authorizationCode, businessDate, paymentTime,
                employeeId, cardPresent, cardHolderName, expirationDate, additionalData, maskedCardNumber, source)
        {
            this.AccountType = accountType;
            this.Balance = balance;
            this.CardType = cardType;
            IsSettled = isSettled;
        }

        protected override PaymentDetail CreatePaymentDetail(PaymentDetailAdjustmentType adjustmentType, decimal amount, int employeeId, DateTime paymentTime, int tillNumber, bool finalized)
        {
            // Adjustment details get a zero tip and zero or null processor fields. Only the
            // payment's CardToken is copied onto them.
            return new CreditCardPaymentDetail(adjustmentType, this.GetNextDetailId(), amount, employeeId, paymentTime, tillNumber, 0, null, null, null, 0, null, null, null, null, this.CardToken, finalized);
        }

        public override IPayment Clone()
        {
            return BinarySerializer.Clone(this);
        }

        /// <summary>
        /// Order must mirror Write: base, account type byte, nullable balance, card type byte,
        /// settled flag.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            AccountType = (MerchantAccountType)reader.ReadByte();
            Balance = reader.ReadDecimalNull();
            CardType = (CardType)reader.ReadByte();
            IsSettled = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            // Both enums are stored as one byte, so their values must stay within 0 to 255 to
            // survive the cast back.
            writer.WriteByte((byte)AccountType);
            writer.WriteDecimalNull(Balance);
            writer.WriteByte((byte)CardType);
            writer.WriteBoolean(IsSettled);
        }

        protected override void Read(Syrator.Foundation.IXmlReader reader)
        {
            base.Read(reader);
            AccountType = reader.ReadEnum<MerchantAccountType>("AccountType", AccountType);
            Balance = reader.ReadDecimalNull("Balance", null);
            CardType = reader.ReadEnum<CardType>("CardType", CardType);
            reader.ReadString("ExpirationDate", null);
            IsSettled = reader.ReadBoolean("IsSettled", true);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteEnum("AccountType", AccountType);
            writer.WriteDecimalNull("Balance", Balance, null);
            writer.WriteEnum("CardType", CardType);
            writer.WriteBoolean("IsSettled", IsSettled, true);
        }

        /// <summary>
        /// Processor-data setters go through SetValueOfFirstDetail instead of touching the whole
        /// DetailList.
        /// </summary>
        void IEditableCreditCardPayment.SetAcquirerReferenceData(string acquirerReferenceData)
        {
            SetValueOfFirstDetail(i => i.AcquirerReferenceData = acquirerReferenceData);
        }
        void IEditableCreditCardPayment.SetAuthorizationCode(string authorizationCode)
        {
            SetValueOfFirstDetail(i => i.AuthorizationCode = authorizationCode);
        }
        void IEditableCreditCardPayment.SetCardPresent(bool cardPresent)
        {
            // Card presence, expiration date and masked number are payment-level properties from
            // the base, set directly rather than on a detail.
            CardPresent = cardPresent;
        }
        void IEditableCreditCardPayment.SetExpirationDate(string expirationDate)
        {
            ExpirationDate = expirationDate;
        }
        void IEditableCreditCardPayment.SetMaskedCardNumber(string maskedCardNumber)
        {
            MaskedCardNumber = maskedCardNumber;
        }
        void IEditableCreditCardPayment.SetProcessData(string processData)
        {
            SetValueOfFirstDetail(i => i.ProcessData = processData);
        }
        void IEditableCreditCardPayment.SetProcessTime(int processTime)
        {
            SetValueOfFirstDetail(i => i.ProcessTime = processTime);
        }
        void IEditableCreditCardPayment.SetRecordNumber(string recordNumber)
        {
            SetValueOfFirstDetail(i => i.RecordNumber = recordNumber);
        }
        void IEditableCreditCardPayment.SetReferenceNumber(string referenceNumber)
        {
            SetValueOfFirstDetail(i => i.ReferenceNumber = referenceNumber);
        }

        void IEditableCreditCardPayment.SetCardToken(string cardToken)
        {
            // Unlike the other setters, this writes to every entry in DetailList, including
            // adjustment details added after the initial one.
            DetailList.ForEach(i => i.CardToken = cardToken);
        }
    }
}
