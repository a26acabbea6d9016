/*
 * Holds a card's account number, expiration date, card type, tender type and an optional masked
 * number, and persists them in a binary format and an XML format. Both formats pass the account
 * number, expiration date and masked number through Encryptor on write and back through it on
 * read. The two enums travel as plain values. The masked number is either stored explicitly or
 * worked out on demand from the account number.
 */
using System;
using Syrator.Foundation;
using Syrator.Credit;

namespace Pos.State.Partying
{
    #region CardData

    public class CardData : ISerialize, IXmlSerialize
    {
        #region Members

        [XmlSerializeName ("AccountNumber")]
        private string _accountNumber;

        [SerializeNull]
        [XmlSerializeName ("ExpirationDate")]
        private string _expirationDate;

        [XmlSerializeDefault ("CardType.None")]
        [XmlSerializeName ("CardType")]
        private Syrator.Credit.CardType _cardType;

        [XmlSerializeName ("TenderType")]
        private TenderType _tenderType;

        /// <summary>
        /// Set only through MaskedAccountNumber; when it is null or empty, the getter derives a
        /// mask from _accountNumber instead.
        /// </summary>
        private string _maskedAccountNumber;

        #endregion


        #region Private Functions

        /// <summary>
        /// Returns the stored mask when it is non-empty. Otherwise it masks _accountNumber on each
        /// call, using the gift-card routine when TenderType is GiftCard and the general routine
        /// for every other tender type. The computed mask is never cached back into
        /// _maskedAccountNumber.
        /// </summary>
        private string FindMaskedAccountNumber ()
        {
            if (!String.IsNullOrEmpty (_maskedAccountNumber))
            {
                return (_maskedAccountNumber);
            }
            
            // Determine if attempting to mask Gift Card
            if (_tenderType == TenderType.GiftCard)
            {
                return (Syrator.Credit.CardHelper.MaskGiftCardNumber (_accountNumber));
            }

            return (Syrator.Credit.CardHelper.MaskNumber (_accountNumber));
        }

        private string TrimValue (string value)
        {
            // Null passes through unchanged, and surrounding whitespace is removed: "  4111 "
            // becomes "4111".
            return value?.Trim();
        }
        #endregion


        #region Public Properties

        public string AccountNumber
        {
            get { return _accountNumber; }
            set { _accountNumber = TrimValue(value); }
        }

        public Syrator.Credit.CardType CardType
        {
            get { return _cardType; }
            set { _cardType = value; }
        }

        public string ExpirationDate
        {
            get { return _expirationDate; }
            set { _expirationDate = TrimValue(value); }
        }

        /// <summary>
        /// A whitespace-only assignment trims to an empty string, so the getter then falls back to
        /// computing a mask from the account number.
        /// </summary>
        public string MaskedAccountNumber
        {
            get { return FindMaskedAccountNumber (); }
            set { _maskedAccountNumber = TrimValue (value); }
        }

        public TenderType TenderType
        {
            get { return _tenderType; }
            set { _tenderType = value; }
        }

        #endregion


        #region ISerialize Implementation

        /// <summary>
        /// Fields must be read in exactly the order Write emits them: account number, expiration
        /// date, card type byte, tender type byte, masked number. The expiration date and masked
        /// number use the null-tolerant array read to match the writer's null-tolerant calls.
        /// </summary>
        void ISerialize.Read (IReader reader)
        {
            _accountNumber = Encryptor.Decrypt (reader.ReadByteArray());
            _expirationDate = Encryptor.Decrypt (reader.ReadByteArrayNull());
            _cardType = (Syrator.Credit.CardType) reader.ReadByte();
            _tenderType = (TenderType) reader.ReadByte();
            _maskedAccountNumber = Encryptor.Decrypt(reader.ReadByteArrayNull());
        }

        void ISerialize.Write (IWriter writer)
        {
            writer.WriteByteArray (Encryptor.Encrypt(_accountNumber));
            writer.WriteByteArrayNull (Encryptor.Encrypt(_expirationDate));
            // Each enum is narrowed to one byte, and the byte casts in Read turn it back.
            writer.WriteByte ((byte) _cardType);
            writer.WriteByte ((byte) _tenderType);
            writer.WriteByteArrayNull(Encryptor.Encrypt(_maskedAccountNumber));
        }

        #endregion


        #region IXmlSerialize Implementation

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Elements are looked up by name, so their order does not matter here. A missing
            // CardType falls back to CardType.None, while a missing TenderType keeps whatever
            // _tenderType held before the call.
            _accountNumber = Encryptor.Decrypt (reader.ReadByteArray("AccountNumber"));
            _expirationDate = Encryptor.Decrypt (reader.ReadByteArray("ExpirationDate"));
            _cardType = (Syrator.Credit.CardType) reader.ReadEnum<Syrator.Credit.CardType>("CardType", Syrator.Credit.CardType.None);
            _tenderType = reader.ReadEnum <TenderType>("TenderType", _tenderType);
            _maskedAccountNumber = Encryptor.Decrypt (reader.ReadByteArray ("MaskedAccountNumber"));
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteByteArray ("AccountNumber", Encryptor.Encrypt(_accountNumber));
            writer.WriteByteArray ("ExpirationDate", Encryptor.Encrypt(_expirationDate));
            // CardType is written with None as its default, the same default that Read falls back
            // to.
            writer.WriteEnum ("CardType", _cardType, Syrator.Credit.CardType.None);
            writer.WriteEnum ("TenderType", _tenderType);
            writer.WriteByteArray ("MaskedAccountNumber", Encryptor.Encrypt(_maskedAccountNumber));
        }

        #endregion
    }

    #endregion
}
