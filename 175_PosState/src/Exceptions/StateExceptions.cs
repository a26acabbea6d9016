/*
 * Declares the exceptions the POS state code raises for unknown entities and for orders, parties,
 * tables, employees and tenders in the wrong state. Most derive from PosException and two from
 * PromotionException. The kitchen, order item, order item modifier, scheduled event and state load
 * exceptions derive from System.Exception directly, so a handler for PosException does not catch
 * them. Types that implement ISerialize carry one Int32 identifier and write and read only that
 * value. The id crosses a binary transfer through these methods, but the message does not.
 */
namespace Pos.State.Exceptions
{
    using Pos.Exceptions;
    using Syrator;
    using System;
    using Syrator.Foundation;

    /// <summary>
    /// Keeps the id of a promotion that is not active. The parameterless constructor leaves it at
    /// 0.
    /// </summary>
    public class InactivePromotionException : PromotionException
    {
        private int _promotionId;

        public InactivePromotionException()
        {
        }

        public InactivePromotionException(int promotionId)
        {
            _promotionId = promotionId;
        }

        public int PromotionId
        {
            get
            {
                return _promotionId;
            }
        }
    }

    /// <summary>
    /// The binary form is the order item id alone, as a 32-bit integer, and Read sets only that
    /// field.
    /// </summary>
    public class IneligibleItemException : PosException, ISerialize
    {
        private int _orderItemId;

        public IneligibleItemException()
        {
        }

        public IneligibleItemException(int orderItemId)
        {
            _orderItemId = orderItemId;
        }

        public int OrderItemId
        {
            get
            {
                return _orderItemId;
            }
        }

        void ISerialize.Read(IReader reader)
        {
            _orderItemId = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(_orderItemId);
        }
    }

    public class InvalidCashDrawerException : PosException
    {
        public InvalidCashDrawerException()
        {
        }
    }

    public class InvalidCharityException : PosException
    {
        public InvalidCharityException()
        {
        }
    }

    /// <summary>
    /// Same single-Int32 binary form as the other exceptions here that carry an id. A
    /// default-constructed instance writes 0.
    /// </summary>
    public class InvalidDiscountException : PosException, ISerialize
    {
        private int _discountId;

        public InvalidDiscountException()
        {
        }

        public InvalidDiscountException(int discountId)
        {
            _discountId = discountId;
        }

        public int DiscountId
        {
            get
            {
                return _discountId;
            }
        }

        void ISerialize.Read(IReader reader)
        {
            _discountId = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(_discountId);
        }
    }

    public class InvalidEmployeeException : PosException
    {
        public InvalidEmployeeException()
        {
        }

        /// <summary>
        /// Passes the text to PosException as the message. The parameterless form leaves the
        /// message to the base.
        /// </summary>
        public InvalidEmployeeException(string message) : base(message)
        {
        }
    }

    public class InvalidEmployeeJobException : PosException
    {
        public InvalidEmployeeJobException()
        {
        }
    }

    /// <summary>
    /// Carries the item id as its single serialized Int32.
    /// </summary>
    public class InvalidItemException : PosException, ISerialize
    {
        private int _itemId;

        public InvalidItemException()
        {
        }

        public InvalidItemException(int itemId)
        {
            _itemId = itemId;
        }

        public int ItemId
        {
            get
            {
                return _itemId;
            }
        }

        void ISerialize.Read(IReader reader)
        {
            _itemId = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(_itemId);
        }
    }

    public class InvalidItemGroupException : PosException
    {
        public InvalidItemGroupException()
        {
        }
    }

    public class InvalidJobException : PosException
    {
        public InvalidJobException()
        {
        }
    }

    public class InvalidKitchenOrderException : Exception
    {
        public InvalidKitchenOrderException()
        {
        }

        /// <summary>
        /// The message is built from the id; for example, 42 gives "Invalid KitchenOrderId:42". The
        /// id itself is not kept in a field.
        /// </summary>
        public InvalidKitchenOrderException(int kitchenOrderId) : base(String.Format("Invalid KitchenOrderId:{0}", kitchenOrderId))
        {
        }
    }

    public class InvalidKitchenOrderItemException : Exception
    {
        public InvalidKitchenOrderItemException()
        {
        }

        public InvalidKitchenOrderItemException(string message) : base(message)
        {
        }

        /// <summary>
        /// Chains to the message constructor. orderId 1001 and orderItemId 3 give "Cannot find
        /// KitchenOrderItem from OrderId:1001 and OrderItemId:3".
        /// </summary>
        public InvalidKitchenOrderItemException(long orderId, int orderItemId) : this(String.Format("Cannot find KitchenOrderItem from OrderId:{0} and OrderItemId:{1}", orderId, orderItemId))
        {
        }
    }

    public class InvalidKitchenQueueException : Exception
    {
        public InvalidKitchenQueueException()
        {
        }

        /// <summary>
        /// Only the message keeps the id; for example, 7 gives "Invalid KitchenQueueId:7".
        /// </summary>
        public InvalidKitchenQueueException(int kitchenQueueId) : base(String.Format("Invalid KitchenQueueId:{0}", kitchenQueueId))
        {
        }
    }

    public class InvalidKitchenVideoGroupException : Exception
    {
        public InvalidKitchenVideoGroupException()
        {
        }

        public InvalidKitchenVideoGroupException(string message) : base(message)
        {
        }
    }

    public class InvalidOrderItemException : Exception
    {
        public InvalidOrderItemException()
        {
        }

        public InvalidOrderItemException(string message) : base(message)
        {
        }

        /// <summary>
        /// The format puts the item id before the order id, so orderId 1001 and orderItemId 3 give
        /// "Invalid OrderItemId:3 on OrderId:1001".
        /// </summary>
        public InvalidOrderItemException(long orderId, int orderItemId)
            : this(string.Format("Invalid OrderItemId:{0} on OrderId:{1}", orderItemId, orderId))
        {
        }
    }

    public class InvalidOrderItemModifierException : Exception
    {
        public InvalidOrderItemModifierException()
        {
        }
    }

    public class InvalidPartyException : PosException
    {
        public InvalidPartyException() { }

        public InvalidPartyException(string message) : base(message) { }
    }

    /// <summary>
    /// Carries a promotion id that is written and read as one Int32. PromotionId is read-only, set
    /// only by the constructor or by Read.
    /// </summary>
    public class InvalidPromotionException : PromotionException, ISerialize
    {
        private int _promotionId;

        public int PromotionId
        {
            get
            {
                return _promotionId;
            }
        }

        void ISerialize.Read(IReader reader)
        {
            _promotionId = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(_promotionId);
        }

        public InvalidPromotionException()
        {
        }

        public InvalidPromotionException(int promotionId)
        {
            _promotionId = promotionId;
        }
    }

    public class InvalidScheduledEventException : Exception
    {
        public InvalidScheduledEventException()
        {
        }
    }

    public class InvalidShiftException : PosException
    {
        public InvalidShiftException()
        {
        }
    }

    public class InvalidTableException : PosException
    {
        public InvalidTableException()
        {
        }
    }

    public class InvalidTenderException : PosException
    {
        public InvalidTenderException()
        {
        }
    }

    public class InvalidTillException : PosException
    {
        public InvalidTillException()
        {
        }
    }

    public class InvalidWaitListEntryException : PosException
    {
        public InvalidWaitListEntryException()
        {
        }

    }

    public class ItemNotSelectedException : PosException
    {
        public ItemNotSelectedException()
        {
        }
    }

    /// <summary>
    /// Carries the id of the unavailable order item, serialized as one Int32.
    /// </summary>
    public class ItemUnavailableException : PosException, ISerialize
    {
        private int _orderItemId;

        public ItemUnavailableException()
        { 
        }

        public ItemUnavailableException(int orderItemId)
        {
            _orderItemId = orderItemId;
        }

        public int OrderItemId
        {
            get
            {
                return _orderItemId;
            }
        }

        void ISerialize.Read(IReader reader)
        {
            _orderItemId = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(_orderItemId);
        }
    }

    public class ModifierGroupException : PosException
    {
        public ModifierGroupException()
        {
        }

        public ModifierGroupException(string message) : base(message) { }
    }

    public class NeedToCheckoutFirstException : PosException
    {
        public NeedToCheckoutFirstException()
        {
        }
    }

	public class NoQualifyingItemsException : PosException
    {
        public NoQualifyingItemsException()
        {
        }
    }

	public class NotClockedInAsDeliveryDriverException : PosException
    {
        public NotClockedInAsDeliveryDriverException()
        {
        }
    }

    public class NotClockedInException : PosException
    {
        public NotClockedInException()
        {
        }

        public NotClockedInException(string message) : base(message) { }
    }

    public class NotDeliveryOrderException : PosException
    {
        public NotDeliveryOrderException()
        {
        }
    }

    public class NotFutureOrderException : PosException
    {
        public NotFutureOrderException()
        {
        }
    }

    public class OrderClosedException : PosException
    {
        public OrderClosedException()
        {
        }
    }

    public class OrderEmptyException : PosException
    {
        public OrderEmptyException()
        {
        }
    }

    /// <summary>
    /// The id is a public settable property, so callers can change it after construction. Read
    /// assigns it through the same setter.
    /// </summary>
    public class OrderItemNotFoundException : PosException, ISerialize
    {
        public OrderItemNotFoundException()
        {
        }

        public OrderItemNotFoundException(int orderItemId)
        {
            OrderItemId = orderItemId;
        }

        public int OrderItemId { get; set; }

        void ISerialize.Read(IReader reader)
        {
            OrderItemId = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(OrderItemId);
        }
    }

	/// <summary>
	/// Has only a message constructor, so every instance carries text supplied by the caller.
	/// </summary>
	public class OrderDestinationMinimumException : PosException
    {
        public OrderDestinationMinimumException(string message) : base(message)
        {
        }
    }

	public class OrderOpenException : PosException
    {
        public OrderOpenException()
        {
        }
    }

    public class OrderSentException : PosException
    {
        public OrderSentException()
        {
        }
    }

    public class PartyClosedException : PosException
    {
        public PartyClosedException()
        {
        }
    }

    /// <summary>
    /// Derives from System.Exception rather than PosException and carries no message or data.
    /// </summary>
    public class StateLoadException : Exception
    {
        public StateLoadException()
        { 
        }
    }

    public class TableAlreadySeatedException : PosException
    {
        public TableAlreadySeatedException()
        {
        }
    }

    public class TenderNotActiveException : PosException
    {
        public TenderNotActiveException()
        {
        }
    }
}
