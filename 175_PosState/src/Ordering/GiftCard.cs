/*
 * Holds a gift card's number, expiration and two track strings through CardBase, plus two extra
 * strings that are set only by the six-argument constructor. Binary and XML serialization both
 * encrypt the four CardBase strings with Encryptor before writing and decrypt them after reading,
 * in the fixed order Expiration, Number, Track1, Track2. The two extra fields are marked to be
 * skipped by both serializers, so Clone is the path shown here that carries them to a new object.
 */
using Syrator.Foundation;
using Syrator.Credit;
using Newtonsoft.Json;

namespace Pos.State.Ordering
{
    public class GiftCard : CardBase, IGiftCard, ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Excluded from binary and XML output; set only through the JSON constructor and read-only
        /// afterwards.
        /// </summary>
        [SerializeIgnore, XmlSerializeIgnore]
        string _cvvdata;
        public string CVVData
        {
            get { return _cvvdata; }
        }

        [SerializeIgnore, XmlSerializeIgnore]
        string _securityCode;
        public string SecurityCode
        {
            get { return _securityCode; }
        }

        public GiftCard()
        {
        }

        public GiftCard(string number, string expiration, string track1, string track2)
            : base(number, expiration, track1, track2)
        {
        }

        [JsonConstructor]
        public GiftCard(string number, string expiration, string track1, string track2, string cvvdata, string securityCode)
            : base(number, expiration, track1, track2)
        {
            _cvvdata = cvvdata;
            _securityCode = securityCode;
        }


        /// <summary>
        /// Passes all six values to the JSON constructor, so the copy keeps CVVData and
        /// SecurityCode, which a serialize round trip would drop.
        /// </summary>
        public GiftCard Clone()
        {
            return new GiftCard(Number, Expiration, Track1, Track2, CVVData, SecurityCode);
        }

        #region Serialization

        /// <summary>
        /// Must read the four values in the same order Write emits them; a mismatch would put each
        /// decrypted value into the wrong property.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Expiration = Encryptor.Decrypt(reader.ReadByteArrayNull());
            Number = Encryptor.Decrypt(reader.ReadByteArrayNull());
            Track1 = Encryptor.Decrypt(reader.ReadByteArrayNull());
            Track2 = Encryptor.Decrypt(reader.ReadByteArrayNull());
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteByteArrayNull(Encryptor.Encrypt(Expiration));
            writer.WriteByteArrayNull(Encryptor.Encrypt(Number));
            writer.WriteByteArrayNull(Encryptor.Encrypt(Track1));
            writer.WriteByteArrayNull(Encryptor.Encrypt(Track2));
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Expiration = Encryptor.Decrypt(reader.ReadByteArray("Expiration"));
            Number = Encryptor.Decrypt(reader.ReadByteArray("Number"));
            Track1 = Encryptor.Decrypt(reader.ReadByteArray("Track1"));
            Track2 = Encryptor.Decrypt(reader.ReadByteArray("Track2"));
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteByteArray("Expiration", Encryptor.Encrypt(Expiration));
            writer.WriteByteArray("Number", Encryptor.Encrypt(Number));
            writer.WriteByteArray("Track1", Encryptor.Encrypt(Track1));
            writer.WriteByteArray("Track2", Encryptor.Encrypt(Track2));
        }
        #endregion
    }
}
