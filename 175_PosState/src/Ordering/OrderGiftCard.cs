/*
 * Represents a gift card line on an order, holding the card, the processor's authorization
 * results, promotions and a free-form set of name/value data on top of the shared order entry
 * fields. Two constructors fill every field: one for code and one that Json.NET binds by parameter
 * name. Binary and XML serialization each come as a Read/Write pair that handles the base entry
 * first and then this class's fields in one fixed sequence, so the two sides of each pair must
 * change together. Clone hands the object to BinarySerializer, and equality compares only some of
 * the fields.
 */
using System;
using Syrator;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using Newtonsoft.Json;
using GiftCardPromotions = Pos.State.Ordering.OrderItemPromotions;

namespace Pos.State.Ordering
{
    public class OrderGiftCard : OrderEntry, IEquatable<OrderGiftCard>
    {
        /// <summary>
        /// Starts as an empty collection only for the parameterless constructor; the other
        /// constructors and both Read methods replace it with whatever they are given.
        /// </summary>
        private NameValuePairs _additionalData = new NameValuePairs();

        [SerializeNull]
        private string _cvv;

        [SerializeNull]
        private string _securityCode;

        /// <summary>
        /// Only the entry type and an empty promotions collection are set here; Card, the strings
        /// and the numeric fields keep their defaults until a Read method or a setter fills them.
        /// </summary>
        public OrderGiftCard() : base(OrderEntryType.GiftCardItem)
        {
            Promotions = new OrderItemPromotions();
        }

        /// <summary>
        /// DiscountedPrice is not among these parameters, so an entry built here starts with a
        /// DiscountedPrice of zero.
        /// </summary>
        public OrderGiftCard(int entryId,
            long orderId,
            int itemId,
            decimal price,
            string description,
            sbyte person,
            DateTime orderTime,
            int dayPartId,
            int revenueCenterId,
            GiftCard card,
            string cvv,
            string securityCode,
            string authCode,
            string refNo,
            GiftCardPromotions promotions,
            NameValuePairs additionalData)
            : base(OrderEntryType.GiftCardItem, entryId, orderId, description, price)
        {
            ItemId = itemId;
            DayPartId = dayPartId;
            RevenueCenterId = revenueCenterId;
            OrderTime = orderTime;
            Person = person;
            Card = card;
            _cvv = cvv;
            _securityCode = securityCode;
            AuthCode = authCode;
            RefNo = refNo;
            Promotions = promotions;
            _additionalData = additionalData;
        }

        /// <summary>
        ///     Special constructor used for deserializtion using Json.NET, should be private but json.net has a bug.
        /// </summary>
        [JsonConstructor]
        public OrderGiftCard(int entryId,
            long orderId,
            decimal price,
            string description,
            NameValuePairs additionalData,
            string cvv,
            string securityCode,
            int itemId,
            int dayPartId,
            int revenueCenterId,
            DateTime orderTime,
            sbyte person,
            GiftCard card,
            string authCode,
            string refNo,
            decimal discountedPrice,
            OrderItemPromotions promotions)
            : base(OrderEntryType.GiftCardItem, entryId, orderId, description, price)
        {
            _additionalData = additionalData;
            _cvv = cvv;
            _securityCode = securityCode;
            ItemId = itemId;
            DayPartId = dayPartId;
            RevenueCenterId = revenueCenterId;
            OrderTime = orderTime;
            Person = person;
            Card = card;
            AuthCode = authCode;
            RefNo = refNo;
            // Only the JSON constructor accepts a discounted price, so a JSON round trip keeps it
            // while the other constructor does not set it.
            DiscountedPrice = discountedPrice;
            Promotions = promotions;
        }

        /// <summary>
        /// Exposed read-only; the backing field changes only through a constructor or a Read
        /// method.
        /// </summary>
        public NameValuePairs AdditionalData => _additionalData;

        public string Cvv => _cvv;

        public int ItemId { get; set; }

        public int DayPartId { get; set; }

        public int RevenueCenterId { get; set; }

        public DateTime OrderTime { get; set; }

        public sbyte Person { get; set; }

        public GiftCard Card { get; set; }

        /// <summary>
        ///     Authorization code sent by the card processor.
        /// </summary>
        [SerializeNull]
        public string AuthCode { get; set; }

        [SerializeNull]
        public string RefNo { get; set; }

        public decimal DiscountedPrice { get; set; }


        //----------------------
        // PROMOTIONS
        //----------------------
        public GiftCardPromotions Promotions { get; set; }


        /// <summary>
        /// Like Cvv, there is no setter, so the value comes only from a constructor or
        /// deserialization.
        /// </summary>
        public string SecurityCode => _securityCode;

        /// <summary>
        /// Declared with new so that callers get an OrderGiftCard back directly instead of the base
        /// entry type.
        /// </summary>
        public new OrderGiftCard Clone()
        {
            return BinarySerializer.Clone(this);
        }


        /// <summary>
        /// Equality checks the base entry, the ids, OrderTime, Person, the card's number,
        /// expiration and both tracks, AuthCode, and only the number of promotions. RefNo, Cvv,
        /// SecurityCode, DiscountedPrice, AdditionalData and the content of each promotion are not
        /// compared. For example, two entries that each hold one promotion count as equal even when
        /// those promotions differ. Both entries must have a non-null Card and Promotions, because
        /// their members are read without checks.
        /// </summary>
        private bool Equals(OrderGiftCard other)
        {
            if (!base.Equals(other))
            {
                return false;
            }

            if (ItemId != other.ItemId)
            {
                return false;
            }

            if (DayPartId != other.DayPartId)
            {
                return false;
            }

            if (RevenueCenterId != other.RevenueCenterId)
            {
                return false;
            }

            if (OrderTime != other.OrderTime)
            {
                return false;
            }

            if (Person != other.Person)
            {
                return false;
            }

            if (Card.Number != other.Card.Number)
            {
                return false;
            }

            if (Card.Expiration != other.Card.Expiration)
            {
                return false;
            }

            if (Card.Track1 != other.Card.Track1)
            {
                return false;
            }

            if (Card.Track2 != other.Card.Track2)
            {
                return false;
            }

            if (AuthCode != other.AuthCode)
            {
                return false;
            }

            if (Promotions.Count != other.Promotions.Count)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The typed Equals is private, so other code reaches it only through the IEquatable
        /// interface.
        /// </summary>
        bool IEquatable<OrderGiftCard>.Equals(OrderGiftCard other)
        {
            return Equals(other);
        }

        /// <summary>
        /// The fields must be read in exactly the order that Write(IWriter) produces them, after
        /// the base entry. ItemId, DayPartId and RevenueCenterId are all Int32, so swapping two of
        /// them on one side alone would not fail but would silently swap their values.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _additionalData = Syrator.Foundation.SerializeHelper.ReadNameValuePairs(reader);
            _cvv = reader.ReadStringNull();
            _securityCode = reader.ReadStringNull();
            ItemId = reader.ReadInt32();
            DayPartId = reader.ReadInt32();
            RevenueCenterId = reader.ReadInt32();
            OrderTime = reader.ReadDateTime();
            Person = reader.ReadSByte();
            Card = reader.ReadObject<GiftCard>();
            AuthCode = reader.ReadStringNull();
            RefNo = reader.ReadStringNull();
            DiscountedPrice = reader.ReadDecimal();
            Promotions = reader.ReadObject<GiftCardPromotions>();
        }

        /// <summary>
        /// Mirrors Read(IReader) field for field, so any field added or reordered here must be
        /// matched there.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            Syrator.Foundation.SerializeHelper.WriteNameValuePairs(writer, _additionalData);
            writer.WriteStringNull(_cvv);
            writer.WriteStringNull(_securityCode);
            writer.WriteInt32(ItemId);
            writer.WriteInt32(DayPartId);
            writer.WriteInt32(RevenueCenterId);
            writer.WriteDateTime(OrderTime);
            writer.WriteSByte(Person);
            writer.WriteObject(Card);
            writer.WriteStringNull(AuthCode);
            writer.WriteStringNull(RefNo);
            writer.WriteDecimal(DiscountedPrice);
            writer.WriteObject(Promotions);
        }

        /// <summary>
        /// Each value is read by its element name and falls back to the current value when that
        /// element is missing, so older XML without a field leaves the constructor default in
        /// place.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _additionalData = reader.ReadNameValuePairs(nameof(AdditionalData), _additionalData);
            _cvv = reader.ReadString(nameof(Cvv), _cvv);
            _securityCode = reader.ReadString(nameof(SecurityCode), _securityCode);
            ItemId = reader.ReadInt32(nameof(ItemId), ItemId);
            DayPartId = reader.ReadInt32(nameof(DayPartId), DayPartId);
            RevenueCenterId = reader.ReadInt32(nameof(RevenueCenterId), RevenueCenterId);
            OrderTime = reader.ReadDateTime(nameof(OrderTime), OrderTime);
            Person = reader.ReadSByte(nameof(Person), Person);
            Card = reader.ReadObject(nameof(Card), Card);
            AuthCode = reader.ReadString(nameof(AuthCode), AuthCode);
            RefNo = reader.ReadString(nameof(RefNo), RefNo);
            DiscountedPrice = reader.ReadDecimal(nameof(DiscountedPrice), DiscountedPrice);
            Promotions = reader.ReadObject(nameof(Promotions), Promotions);
        }

        /// <summary>
        /// Element names come from nameof, so renaming a property also renames its XML element, and
        /// documents written under the old name would then be read with default values.
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteNameValuePairs(nameof(AdditionalData), _additionalData);
            writer.WriteString(nameof(Cvv), _cvv);
            writer.WriteString(nameof(SecurityCode), _securityCode);
            writer.WriteInt32(nameof(ItemId), ItemId);
            writer.WriteInt32(nameof(DayPartId), DayPartId);
            writer.WriteInt32(nameof(RevenueCenterId), RevenueCenterId);
            writer.WriteDateTime(nameof(OrderTime), OrderTime);
            writer.WriteSByte(nameof(Person), Person);
            writer.WriteObject(nameof(Card), Card);
            writer.WriteString(nameof(AuthCode), AuthCode);
            writer.WriteString(nameof(RefNo), RefNo);
            writer.WriteDecimal(nameof(DiscountedPrice), DiscountedPrice);
            writer.WriteObject(nameof(Promotions), Promotions);
        }
    }
}
