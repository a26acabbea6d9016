/*
 * Models a debit card tender on CardPayment with DebitPaymentDetail entries, which add nothing to
 * the card detail base. The full constructor stores amount, tip, authorization code and card token
 * as the initial detail. The JSON constructor passes the same header data to the base but creates
 * no detail. Later adjustment details come from CreatePaymentDetail with no tip or authorization
 * code and the payment's card token. The serialization overrides only call the base, since the
 * class keeps no state of its own. IEditableDebitPayment offers fewer setters than the credit card
 * version.
 */
using Syrator;
using Syrator.Credit;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using System;

namespace Pos.State.Ordering
{
    public class DebitPayment : CardPayment<DebitPaymentDetail>, IEditableDebitPayment
    {
        public DebitPayment() : base(PaymentType.Debit) { }

        public DebitPayment(Int32 id, Int32 tenderId, Int32 tillNumber, Decimal amount, Decimal tipAmount, String authorizationCode,
            DateTime businessDate, DateTime paymentTime, Int32 employeeId, Boolean cardPresent, String cardHolderName,
            String expirationDate, NameValuePairs additionalData, String maskedCardNumber, String cardToken, PaymentSource source = PaymentSource.Default)
            : base(PaymentType.Debit, id, tenderId, tillNumber, amount, tipAmount, authorizationCode, businessDate, paymentTime,
                employeeId, cardPresent, cardHolderName, expirationDate, additionalData, maskedCardNumber, source)
        {
            // The finalized argument is left out, so DebitPaymentDetail's default of true applies
            // to the initial detail.
            var paymentDetail = new DebitPaymentDetail(PaymentDetailAdjustmentType.Initial, this.GetNextDetailId(), amount, employeeId, paymentTime, tillNumber, tipAmount, authorizationCode, cardToken);
            this.AddDetail(paymentDetail);
        }

        [Newtonsoft.Json.JsonConstructor]
        public DebitPayment(Int32 id, Int32 tenderId, Int32 tillNumber, Decimal amount, Decimal tipAmount, String authorizationCode,
            DateTime businessDate, DateTime paymentTime, Int32 employeeId, Boolean cardPresent, String cardHolderName,
            String expirationDate, NameValuePairs additionalData, String maskedCardNumber, PaymentSource source = PaymentSource.Default)
            : base(PaymentType.Debit, id, tenderId, tillNumber, amount, tipAmount, authorizationCode, businessDate, paymentTime,
                employeeId, cardPresent, cardHolderName, expirationDate, additionalData, maskedCardNumber, source)
        { }

        protected override PaymentDetail CreatePaymentDetail(PaymentDetailAdjustmentType adjustmentType, decimal amount, int employeeId, DateTime paymentTime, Int32 tillNumber, bool finalized)
        {
            // Passes finalized through explicitly, so an adjustment detail can start unfinalized
            // when the caller asks.
            return new DebitPaymentDetail(adjustmentType, this.GetNextDetailId(), amount, employeeId, paymentTime, tillNumber, 0, null, this.CardToken, finalized);
        }

        public override IPayment Clone()
        {
            return BinarySerializer.Clone(this);
        }

        /// <summary>
        /// Pass-throughs only. Any field later added to this class must be written and read here,
        /// in the same order in both methods.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
        }
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
        }
        
        /// <summary>
        /// The authorization code lives on the detail and goes through SetValueOfFirstDetail. The
        /// three setters below change payment-level properties directly.
        /// </summary>
        void IEditableDebitPayment.SetAuthorizationCode(string authorizationCode)
        {
            SetValueOfFirstDetail(i => i.AuthorizationCode = authorizationCode);
        }
        void IEditableDebitPayment.SetCardPresent(bool cardPresent)
        {
            CardPresent = cardPresent;
        }
        void IEditableDebitPayment.SetExpirationDate(string expirationDate)
        {
            ExpirationDate = expirationDate;
        }
        void IEditableDebitPayment.SetMaskedCardNumber(string maskedCardNumber)
        {
            MaskedCardNumber = maskedCardNumber;
        }
    }
}
