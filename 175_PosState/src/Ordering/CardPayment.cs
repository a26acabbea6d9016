/*
 * Defines the shared base for card payments. The payment holds the card holder name, the
 * card-present flag, the expiration date and the masked number, while the authorization code and
 * card token come from its details. Binary and XML Read/Write each let the base handle its fields
 * first and then process these fields in a fixed order, so each reader must consume exactly what
 * the matching writer produced.
 */
using System;
using System.Linq;
using Syrator;
using Syrator.Collections.Generic;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.State.Ordering
{
    public abstract class CardPayment<TDetail> : Payment<TDetail> where TDetail : CardPaymentDetail, new()
    {
        public string AuthorizationCode => this.GetFirstOrDefaultDetailValue(i => i.AuthorizationCode);

        [SerializeNull]
        public string CardHolderName { get; private set; }

        public bool CardPresent { get; protected set; }

        public string CardToken
        {
            get
            {
                // Returns the token of the first detail whose token is non-null, in detail order.
                // If there are no details, or every token is null, the result is null.
                var detail = DetailList.FirstOrDefault(i => i.CardToken != null);

                if (detail != null)
                    return detail.CardToken;

                return null;
            }
        }

        [SerializeNull]
        public string ExpirationDate { get; protected set; }

        [SerializeNull]
        public string MaskedCardNumber { get; protected set; }

        public CardPayment(PaymentType paymentType) : base(paymentType)
        {
        }

        [JsonConstructor]
        public CardPayment(
            PaymentType type,
            int id,
            int tenderId,
            int tillNumber,
            decimal amount,
            decimal tipAmount,
            string authorizationCode,
            DateTime businessDate,
            DateTime paymentTime,
            int employeeId,
            bool cardPresent,
            string cardHolderName,
            string expirationDate,
            NameValuePairs additionalData,
            string maskedCardNumber,
            PaymentSource source = PaymentSource.Default)
            : base(type, id, tenderId, businessDate, additionalData, source)
        {
            CardHolderName = cardHolderName;
            CardPresent = cardPresent;
            ExpirationDate = expirationDate;
            MaskedCardNumber = maskedCardNumber;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The field order here mirrors Write below exactly. Inserting or reordering a field
            // makes binary data already stored unreadable.
            AdditionalData = SerializeHelper.ReadNameValuePairsNull(reader);
            CardHolderName = reader.ReadStringNull();
            CardPresent = reader.ReadBoolean();
            ExpirationDate = reader.ReadStringNull();
            MaskedCardNumber = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            SerializeHelper.WriteNameValuePairsNull(writer, AdditionalData);
            writer.WriteStringNull(CardHolderName);
            writer.WriteBoolean(CardPresent);
            writer.WriteStringNull(ExpirationDate);
            writer.WriteStringNull(MaskedCardNumber);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // When an element is absent, its current value is passed in as the fallback, so the
            // property keeps whatever it already held.
            CardHolderName = reader.ReadString("CardHolderName", CardHolderName);
            CardPresent = reader.ReadBoolean("CardPresent", CardPresent);

            // Previous versions stored the token as "Token", so we have to check for it too.
            var tempCardToken = reader.ReadString("CardToken", null);
            // A blank or whitespace-only CardToken is treated as missing, and the Token element is
            // tried next.
            if (string.IsNullOrWhiteSpace(tempCardToken))
            {
                tempCardToken = reader.ReadString("Token", null);
            }
                

            // The token is copied onto every detail present at this point, which relies on
            // base.Read having loaded the details already. If neither element holds a non-blank
            // value, the details keep the tokens they had.
            if (!string.IsNullOrWhiteSpace(tempCardToken))
                Details.ForEach(i => i.CardToken = tempCardToken);

            var expirationDate = reader.ReadString("ExpirationDate", null);

            // A missing value, or one of up to six characters, is kept as plain text. A longer
            // value is read again from the same element as bytes and passed to Encryptor.Decrypt.
            if (string.IsNullOrEmpty(expirationDate) || expirationDate.Length <= 6)
            {
                ExpirationDate = expirationDate;
            }
            else
            {
                ExpirationDate = Encryptor.Decrypt(reader.ReadByteArray("ExpirationDate", null));
            }

            MaskedCardNumber = reader.ReadString("MaskedCardNumber", MaskedCardNumber);
        }

        protected override void Write(IXmlWriter writer)
        {
            // No CardToken element is written at payment level, so on the XML path the token
            // travels only through the details' own elements.
            base.Write(writer);

            writer.WriteString("CardHolderName", CardHolderName);
            writer.WriteBoolean("CardPresent", CardPresent);
            writer.WriteString("ExpirationDate", ExpirationDate);
            writer.WriteString("MaskedCardNumber", MaskedCardNumber);
        }
    }
}
