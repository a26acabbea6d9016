/*
 * Describes one order item for transfer between the in-store service and its clients: ids, text,
 * price, quantity, seat, modifiers and card number. The full constructor sets every property
 * except AdditionalData, which stays null until assigned. The parameterless constructor leaves
 * everything at default values so a caller can fill the object afterwards, for example through
 * ISerialize.Read. Read and Write handle the fields in one fixed order, so a new property has to
 * go into both at the same position.
 */
using System;
using Syrator;
using Syrator.Foundation;
using Pos.State.Ordering;

namespace Pos.InStoreClientService.Data
{
    [XmlSerializeIgnore]
    public class OrderItemDetail : ISerialize
    {
        /// <summary>
        /// Each parameter maps onto one property: sSpecialMessage feeds SpecialMessage, and
        /// defferedModifiers feeds DeferredModifiers. menuItemId defaults to 0 when omitted.
        /// </summary>
        public OrderItemDetail(
            Int32 itemId,
            String description,
            String sSpecialMessage,
            Decimal price,
            Int16 quantity,
            Decimal units,
            SByte person,
            OrderItemModifiers modifiers,
            DeferredModifiers defferedModifiers,
            Int32 compositeOrderItemId,
            Int32 compositeComponentId,
            String cardNumber,
            Int32 menuItemId = default)
        {
            ItemId = itemId;
            Description = description;
            SpecialMessage = sSpecialMessage;
            Price = price;
            Quantity = quantity;
            Person = person;
            Units = units;
            DeferredModifiers = defferedModifiers;
            Modifiers = modifiers;
            CompositeOrderItemId = compositeOrderItemId;
            CompositeComponentId = compositeComponentId;
            CardNumber = cardNumber;
            MenuItemId = menuItemId;
        }

        public OrderItemDetail()
        {
            // intentionally left blank.
        }

        /// <summary>
        /// The constructor never sets this property, so it is null until assigned. That is why Read
        /// and Write use the null-aware name/value-pair calls for it.
        /// </summary>
        [SerializeNative, SerializeNull] public NameValuePairs AdditionalData { get; set; }
        [SerializeNull] public String CardNumber { get; set; }
        [SerializeNull] public String Description { get; set; }
        public Int32 ItemId { get; set; }
        public Int32 CompositeOrderItemId { get; set; }
        public Int32 CompositeComponentId { get; set; }
        public Int32 MenuItemId { get; set; }
        public DeferredModifiers DeferredModifiers { get; set; }
        public OrderItemModifiers Modifiers { get; set; }
        public SByte Person { get; set; }
        public Decimal Price { get; set; }
        public Int16 Quantity { get; set; }
        [SerializeNull] public String SpecialMessage { get; set; }
        public Decimal Units { get; set; }

        /// <summary>
        /// Must mirror Write call for call, since each read takes the next value from the stream.
        /// Reading in a different order would put values into the wrong properties, for example an
        /// ItemId into CompositeOrderItemId. The three strings and AdditionalData use the Null
        /// variants, and the two modifier objects go through ReadObject.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            AdditionalData = reader.ReadNameValuePairsNull();
            CardNumber = reader.ReadStringNull();
            Description = reader.ReadStringNull();
            ItemId = reader.ReadInt32();
            CompositeOrderItemId = reader.ReadInt32();
            CompositeComponentId = reader.ReadInt32();
            MenuItemId = reader.ReadInt32();
            DeferredModifiers = reader.ReadObject<DeferredModifiers>();
            Modifiers = reader.ReadObject<OrderItemModifiers>();
            Person = reader.ReadSByte();
            Price = reader.ReadDecimal();
            Quantity = reader.ReadInt16();
            SpecialMessage = reader.ReadStringNull();
            Units = reader.ReadDecimal();
        }

        /// <summary>
        /// The types written here fix the ranges a receiver can get back. Quantity goes as Int16,
        /// so at most 32767. Person goes as SByte, so -128 to 127. Price and Units go as full
        /// decimals.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteNameValuePairsNull(AdditionalData);
            writer.WriteStringNull(CardNumber);
            writer.WriteStringNull(Description);
            writer.WriteInt32(ItemId);
            writer.WriteInt32(CompositeOrderItemId);
            writer.WriteInt32(CompositeComponentId);
            writer.WriteInt32(MenuItemId);
            writer.WriteObject(DeferredModifiers);
            writer.WriteObject(Modifiers);
            writer.WriteSByte(Person);
            writer.WriteDecimal(Price);
            writer.WriteInt16(Quantity);
            writer.WriteStringNull(SpecialMessage);
            writer.WriteDecimal(Units);
        }
    }
}
