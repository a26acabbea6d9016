/*
 * Extends the base payment detail with an authorization code and a card token, either of which may
 * be null. Binary and XML Read/Write let the base handle its fields first and then handle these
 * two. The parameterless constructor gives serialization an empty instance, and the full
 * constructor leaves finalized true unless told otherwise.
 */
using System;
using Syrator;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.State.Ordering
{
    public abstract class CardPaymentDetail : PaymentDetail
    {
        [SerializeNull]
        public string AuthorizationCode { get; set; }

        [SerializeNull]
        public string CardToken { get; set; }

        public CardPaymentDetail()
        {
        }

        public CardPaymentDetail(
            PaymentDetailAdjustmentType adjustmentType,
            int id,
            decimal amount,
            int employeeId,
            DateTime paymentTime,
            int tillNumber,
            decimal tipAmount,
            string authorizationCode,
            string cardToken,
            bool finalized = true)
            : base(adjustmentType, id, amount, employeeId, paymentTime, tillNumber, tipAmount, finalized)
        {
            AuthorizationCode = authorizationCode;
            CardToken = cardToken;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // This must follow base.Read and keep the order used by Write: AuthorizationCode
            // first, then CardToken.
            AuthorizationCode = reader.ReadStringNull();
            CardToken = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteStringNull(AuthorizationCode);
            writer.WriteStringNull(CardToken);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // An absent element keeps the current value, so a token set by the constructor
            // survives XML that lacks it.
            AuthorizationCode = reader.ReadString("AuthorizationCode", AuthorizationCode);
            CardToken = reader.ReadString("CardToken", CardToken);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteString("AuthorizationCode", AuthorizationCode);
            writer.WriteString("CardToken", CardToken);
        }
    }
}
