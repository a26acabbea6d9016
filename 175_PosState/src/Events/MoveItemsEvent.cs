/*
 * Records moving order items and order gift cards from one order to another. Both ID lists go
 * through the null-aware binary calls, so a null list comes back as null after a binary round
 * trip. As an IOrderEvent it reports the source order.
 */
namespace Pos.State.Events
  {
  using Syrator.Foundation;

  public class MoveItemsEvent : EventBase, IOrderEvent
    {
    private long _fromOrderId;
    [SerializeNull]
    private IdList _orderGiftCardIds;
    [SerializeNull]
    private IdList _orderItemIds;
    [XmlSerializeName("ToOrderId")]
    private long _toOrderId;

    public long FromOrderId => _fromOrderId;

    public IdList OrderGiftCardIds => _orderGiftCardIds;

    public IdList OrderItemIds => _orderItemIds;

    public long ToOrderId => _toOrderId;

    /// <summary>
    /// Empty lists are the starting point for deserialization; the argument constructor replaces
    /// them with whatever it is given, null included.
    /// </summary>
    public MoveItemsEvent() : base(Event.ItemsMoved, true)
      {
      _orderGiftCardIds=new IdList();
      _orderItemIds=new IdList();
      }

    public MoveItemsEvent(long fromOrderId,long toOrderId,IdList orderItemIds,IdList orderGiftCardIds) : this()
      {
      _fromOrderId=fromOrderId;
      _toOrderId=toOrderId;
      _orderItemIds=orderItemIds;
      _orderGiftCardIds=orderGiftCardIds;
      }

    protected override void Read(IReader reader)
      {
      base.Read(reader);

      _fromOrderId=reader.ReadInt64();
      // ReadObjectNull pairs with WriteObjectNull in Write. The order FromOrderId, gift card IDs,
      // item IDs, ToOrderId must match on both sides.
      _orderGiftCardIds=reader.ReadObjectNull<IdList>();
      _orderItemIds=reader.ReadObjectNull<IdList>();
      _toOrderId=reader.ReadInt64();
      }

    protected override void Write(IWriter writer)
      {
      base.Write(writer);

      writer.WriteInt64(_fromOrderId);
      writer.WriteObjectNull(_orderGiftCardIds);
      writer.WriteObjectNull(_orderItemIds);
      writer.WriteInt64(_toOrderId);
      }

    protected override void Read(IXmlReader reader)
      {
      base.Read(reader);

      _fromOrderId=reader.ReadInt64(nameof(FromOrderId),_fromOrderId);
      // XML handles both lists as Int32 lists, with OrderGiftCardId and OrderItemId as the
      // per-item names.
      _orderGiftCardIds=reader.ReadInt32List<IdList>(nameof(OrderGiftCardIds),"OrderGiftCardId",_orderGiftCardIds);
      _orderItemIds=reader.ReadInt32List<IdList>(nameof(OrderItemIds),"OrderItemId",_orderItemIds);
      _toOrderId=reader.ReadInt64(nameof(ToOrderId),_toOrderId);
      }

    protected override void Write(IXmlWriter writer)
      {
      base.Write(writer);

      writer.WriteInt64(nameof(FromOrderId),_fromOrderId);
      writer.WriteInt32List(nameof(OrderGiftCardIds),"OrderGiftCardId",_orderGiftCardIds);
      writer.WriteInt32List(nameof(OrderItemIds),"OrderItemId",_orderItemIds);
      writer.WriteInt64(nameof(ToOrderId),_toOrderId);
      }

    /// <summary>
    /// This explicit implementation maps IOrderEvent.OrderId to FromOrderId. Code working through
    /// the interface therefore sees the order the items leave, not the one they join.
    /// </summary>
    long IOrderEvent.OrderId => FromOrderId;
    }
  }
