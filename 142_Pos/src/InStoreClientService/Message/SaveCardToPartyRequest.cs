/*
 * Holds the card data to keep on a party: the party id, the tender and card types, the account
 * number, the expiration date and the masked number. Write emits the base request fields, the
 * party id as Int64, each enum as a single byte, then the three strings. Read consumes them in
 * exactly that order, so a new field must go at the same position in both methods.
 */
using Syrator.Foundation;
using Newtonsoft.Json;
using Syrator.Credit;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Keeps a card on a party (a tab) to pay with later.
    /// </summary>
    [XmlSerializeIgnore]
    public class SaveCardToPartyRequest : RequestBase
    {
        public long PartyId { get; private set; }

        public TenderType TenderType { get; private set; }

        public CardType CardType { get; private set; }

        public string AccountNumber { get; private set; }

        public string ExpirationDate { get; private set; }

        public string MaskedAccountNumber { get; private set; }

        public SaveCardToPartyRequest()
        {
        }

        [JsonConstructor]
        public SaveCardToPartyRequest(long partyId, TenderType tenderType, CardType cardType, string accountNumber, string expirationDate, string maskedAccountNumber)
        {
            PartyId = partyId;
            TenderType = tenderType;
            CardType = cardType;
            AccountNumber = accountNumber;
            ExpirationDate = expirationDate;
            MaskedAccountNumber = maskedAccountNumber;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            PartyId = reader.ReadInt64();
            // Each enum travels as one byte, so only values 0 to 255 survive the round trip; the
            // byte cast in Write would cut a larger value down.
            TenderType = (TenderType)reader.ReadByte();
            CardType = (CardType)reader.ReadByte();
            AccountNumber = reader.ReadStringNull();
            ExpirationDate = reader.ReadStringNull();
            MaskedAccountNumber = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(PartyId);
            writer.WriteByte((byte)TenderType);
            writer.WriteByte((byte)CardType);
            writer.WriteStringNull(AccountNumber);
            writer.WriteStringNull(ExpirationDate);
            writer.WriteStringNull(MaskedAccountNumber);
        }
    }
}
