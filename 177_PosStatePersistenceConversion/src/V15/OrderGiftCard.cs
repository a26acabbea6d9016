/*
 * Old-format gift card order entry, read from XML so that OrderGiftCardIntercept can rebuild it as
 * the current OrderGiftCard type. Read fills the base entry first. It then reads the additional
 * data list, Cvv and SecurityCode into private fields, followed by the item, time, card and price
 * properties. Write emits the same elements in the same order, so both methods must change
 * together.
 */
using Syrator;
using Syrator.Foundation;
using Pos.State.Ordering;
using System;

namespace Pos.State.Persistence.Conversion.V15
{
    internal class OrderGiftCard : OrderEntry
    {
        /// <summary>
        /// Used for deserialization; it starts Promotions as an empty collection, while
        /// _additionalData gets its empty list from the field initializer.
        /// </summary>
        public OrderGiftCard() : base(OrderEntryType.GiftCardItem)
        {
            this.Promotions = new OrderItemPromotions();
        }

        /// <summary>
        /// entryId, orderId, description and price go to the base OrderEntry; the remaining
        /// arguments are stored here. A null promotions or additionalData argument leaves that
        /// member null, replacing the empty list from the field initializer.
        /// </summary>
        public OrderGiftCard(int entryId, long orderId, int itemId, decimal price, string description, sbyte person, DateTime orderTime, int dayPartId, int revenueCenterId, GiftCard card, string cvv, string securityCode, string authCode, string refNo, OrderItemPromotions promotions, OrderGiftCardNameValuePairs additionalData)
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

        public OrderGiftCardNameValuePairs AdditionalData
        {
            get { return _additionalData; }
        }

        public string Cvv
        {
            get { return _cvv; }
        }

        public int ItemId { get; set; }

        public int DayPartId { get; set; }

        public int RevenueCenterId { get; set; }

        public DateTime OrderTime { get; set; }

        public sbyte Person { get; set; }

        public GiftCard Card { get; set; }

        public string AuthCode { get; set; }

        public string RefNo { get; set; }

        /// <summary>
        /// Has no constructor parameter, so it gets a value only from Read or its setter.
        /// </summary>
        public decimal DiscountedPrice { get; set; }

        public OrderItemPromotions Promotions { get; set; }

        public string SecurityCode
        {
            get { return _securityCode; }
        }

        /// <summary>
        /// The base entry must be read first because its elements come before this type's elements
        /// in the stored layout.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // A nested list of Name and Value elements; OrderGiftCardIntercept copies each pair
            // into the new NameValuePairs collection.
            _additionalData = reader.ReadObject<OrderGiftCardNameValuePairs>("AdditionalData", _additionalData);
            _cvv = reader.ReadString("Cvv", _cvv);
            _securityCode = reader.ReadString("SecurityCode", _securityCode);

            this.ItemId = reader.ReadInt32("ItemId", ItemId);
            this.DayPartId = reader.ReadInt32("DayPartId", DayPartId);
            this.RevenueCenterId = reader.ReadInt32("RevenueCenterId", RevenueCenterId);
            this.OrderTime = reader.ReadDateTime("OrderTime", OrderTime);
            this.Person = reader.ReadSByte("Person", Person);
            this.Card = reader.ReadObject<GiftCard>("Card", Card);
            this.AuthCode = reader.ReadString("AuthCode", AuthCode);
            this.RefNo = reader.ReadString("RefNo", RefNo);
            this.DiscountedPrice = reader.ReadDecimal("DiscountedPrice", DiscountedPrice);
            this.Promotions = reader.ReadObject<OrderItemPromotions>("Promotions", Promotions);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteObject<OrderGiftCardNameValuePairs>("AdditionalData", _additionalData);
            writer.WriteString("Cvv", _cvv);
            writer.WriteString("SecurityCode", _securityCode);

            writer.WriteInt32("ItemId", ItemId);
            writer.WriteInt32("DayPartId", DayPartId);
            writer.WriteInt32("RevenueCenterId", RevenueCenterId);
            writer.WriteDateTime("OrderTime", OrderTime);
            writer.WriteSByte("Person", Person);
            writer.WriteObject<GiftCard>("Card", Card);
            writer.WriteString("AuthCode", AuthCode);
            writer.WriteString("RefNo", RefNo);
            writer.WriteDecimal("DiscountedPrice", DiscountedPrice);
            writer.WriteObject<OrderItemPromotions>("Promotions", Promotions);
        }

        /// <summary>
        /// Starts as an empty list, so an entry made with the parameterless constructor has a
        /// non-null AdditionalData before Read runs.
        /// </summary>
        private OrderGiftCardNameValuePairs _additionalData = new OrderGiftCardNameValuePairs();
        private string _cvv;
        private string _securityCode;
    }
}
