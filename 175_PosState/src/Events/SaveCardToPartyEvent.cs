using Syrator;
using Syrator.Credit;
using Syrator.Foundation;
using Pos.Security;

namespace Pos.State.Events
{
    /// <summary>
    /// This class allows you to save a card to a party
    /// </summary>
    public class SaveCardToPartyEvent : EventBase, IPartyEvent
    {
        /// <summary>
        /// This will return the cc account number
        /// </summary>
        public string AccountNumber { get; set; }

        /// <summary>
        /// This will return the cc card type
        /// </summary>
        public CardType CardType { get; set; }

        /// <summary>
        /// This will return the cc card expiration date
        /// </summary>
        public string ExpirationDate { get; set; }

        /// <summary>
        /// This will return the party id
        /// </summary>
        public long PartyId { get; set; }

        /// <summary>
        /// This will return the cc tender type
        /// </summary>
        public TenderType TenderType { get; set; }

        /// <summary>
        /// This will return the cc masked account number
        /// </summary>
        public string MaskedAccountNumber { get; set; }

        /// <summary>
        /// Save a card to a party
        /// </summary>
        public SaveCardToPartyEvent() : base(Event.CardSavedToParty, true)
        {
        }

        /// <summary>
        /// Save a card to a party
        /// </summary>
        public SaveCardToPartyEvent(long partyId, TenderType tenderType, CardType cardType, string accountNumber,
            string expirationDate, string maskedAccountNumber) : this()
        {
            // Properties have public setters, so values set here can still be replaced before the
            // event is written.
            PartyId = partyId;
            AccountNumber = accountNumber;
            CardType = cardType;
            ExpirationDate = expirationDate;
            TenderType = tenderType;
            MaskedAccountNumber = maskedAccountNumber;
        }

        #region Read/Save/Write

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Read(IReader reader)
        {
            // Read parent class
            base.Read(reader);

            // Read values
            AccountNumber = Encryptor.Decrypt(reader.ReadByteArray());
            // Card type and tender type are stored as single bytes, so their enum values must stay
            // within byte range.
            CardType = (CardType) reader.ReadByte();
            // Expiration date and masked number use the nullable byte-array form, unlike the
            // account number, so only those two may be absent.
            ExpirationDate = Encryptor.Decrypt(reader.ReadByteArrayNull());
            PartyId = reader.ReadInt64();
            TenderType = (TenderType) reader.ReadByte();
            MaskedAccountNumber = Encryptor.Decrypt(reader.ReadByteArrayNull());
        }

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Write(IWriter writer)
        {
            // Write parent class
            base.Write(writer);

            // Write values
            writer.WriteByteArray(Encryptor.Encrypt(AccountNumber));
            // The account number is encrypted before it reaches the stream, in binary and XML
            // alike.
            writer.WriteByte((byte) CardType);
            writer.WriteByteArrayNull(Encryptor.Encrypt(ExpirationDate));
            writer.WriteInt64(PartyId);
            writer.WriteByte((byte) TenderType);
            writer.WriteByteArrayNull(Encryptor.Encrypt(MaskedAccountNumber));
        }

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            // Read parent class
            base.Read(reader);

            // Read values
            AccountNumber = Encryptor.Decrypt(reader.ReadByteArray("AccountNumber", null));
            // Enums are written by name in XML but as bytes in binary, so renaming an enum member
            // affects only the XML form.
            CardType = reader.ReadEnum("CardType", CardType);
            ExpirationDate = Encryptor.Decrypt(reader.ReadByteArray("ExpirationDate", null));
            PartyId = reader.ReadInt64("PartyId", PartyId);
            TenderType = reader.ReadEnum("TenderType", TenderType);
            MaskedAccountNumber = Encryptor.Decrypt(reader.ReadByteArray("MaskedAccountNumber", null));
        }

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            // Write parent class
            base.Write(writer);

            // Write values
            writer.WriteByteArray("AccountNumber", Encryptor.Encrypt(AccountNumber), null);
            writer.WriteEnum("CardType", CardType);
            writer.WriteByteArray("ExpirationDate", Encryptor.Encrypt(ExpirationDate), null);
            writer.WriteInt64("PartyId", PartyId);
            writer.WriteEnum("TenderType", TenderType);
            writer.WriteByteArray("MaskedAccountNumber", Encryptor.Encrypt(MaskedAccountNumber), null);
        }

        #endregion
    }
}
