/*
 * Event recording a gift card sold on an order. It also carries the merchant account type and the
 * terminal's transaction number for the card payment. It implements both IOrderEvent and
 * IPaymentDeviceOrderEvent. Both serializers handle account type, gift card, terminal transaction
 * number and order number after the base fields. Callers using IOrderEvent get the order id from
 * the gift card object itself.
 */
#region

using Syrator.Credit;
using Syrator.Foundation;
using Pos.State.Ordering;

#endregion

namespace Pos.State.Events
{
    public class OrderGiftCardEvent : EventBase, IOrderEvent, IPaymentDeviceOrderEvent
    {
        /// <summary>
        /// Binary stores this as one byte. The attribute names MerchantAccountType.Standard as its
        /// XML default.
        /// </summary>
        [XmlSerializeDefault("MerchantAccountType.Standard")] private MerchantAccountType _accountType;
        private OrderGiftCard _orderGiftCard;
        /// <summary>
        /// Returned by the public OrderId property. The IOrderEvent.OrderId implementation below
        /// reads the gift card's id instead.
        /// </summary>
        private long _orderId;
        private int _orderNumber;
        /// <summary>
        /// A short, so it holds values from -32768 to 32767 and is written with the Int16 methods.
        /// The attribute gives 0 as its XML default.
        /// </summary>
        [XmlSerializeDefault("0")] private short _terminalTransactionNumber;

        public OrderGiftCardEvent()
            : base(Event.GiftCardOrdered, true)
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor to fix the event kind as GiftCardOrdered. The
        /// gift card object is stored by reference.
        /// </summary>
        public OrderGiftCardEvent(OrderGiftCard orderGiftCard, MerchantAccountType accountType,
            short terminalTransactionNumber, long orderId, int orderNumber)
            : this()
        {
            _orderGiftCard = orderGiftCard;
            _orderId = orderId;
            _orderNumber = orderNumber;
            _accountType = accountType;
            _terminalTransactionNumber = terminalTransactionNumber;
        }

        public MerchantAccountType AccountType
        {
            get { return _accountType; }
        }

        public OrderGiftCard OrderGiftCard
        {
            get { return _orderGiftCard; }
        }

        public long OrderId
        {
            get { return _orderId; }
        }

        public int OrderNumber
        {
            get { return _orderNumber; }
        }

        public short TerminalTransactionNumber
        {
            get { return _terminalTransactionNumber; }
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Must read in the sequence Write uses: account type byte, gift card object,
            // transaction number, order number.
            _accountType = (MerchantAccountType)reader.ReadByte();
            _orderGiftCard = reader.ReadObject<OrderGiftCard>();
            _terminalTransactionNumber = reader.ReadInt16();
            _orderNumber = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteByte((byte)_accountType);
            writer.WriteObject((ISerialize)_orderGiftCard);
            writer.WriteInt16(_terminalTransactionNumber);
            writer.WriteInt32(_orderNumber);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _accountType = reader.ReadEnum<MerchantAccountType>("AccountType", _accountType);
            _orderGiftCard = reader.ReadObject<OrderGiftCard>("OrderGiftCard", _orderGiftCard);
            _terminalTransactionNumber = reader.ReadInt16("TerminalTransactionNumber", _terminalTransactionNumber);
            _orderNumber = reader.ReadInt32("OrderNumber", _orderNumber);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteEnum<MerchantAccountType>("AccountType", _accountType);
            writer.WriteObject<OrderGiftCard>("OrderGiftCard", _orderGiftCard);
            writer.WriteInt16("TerminalTransactionNumber", _terminalTransactionNumber);
            writer.WriteInt32("OrderNumber", _orderNumber);
        }

        /// <summary>
        /// Explicit implementation: code holding this event as IOrderEvent gets
        /// OrderGiftCard.OrderId. It throws NullReferenceException if no gift card was set or read.
        /// </summary>
        long IOrderEvent.OrderId => OrderGiftCard.OrderId;
    }
}
