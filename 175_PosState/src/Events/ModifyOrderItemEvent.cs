/*
 * Records a change to the modifiers on one item of an order, together with deferred modifiers
 * grouped by order item. It is both an IOrderEvent and an IPaymentDeviceOrderEvent. The XML
 * overrides delegate to private ReadXml and WriteXml after the base data. The binary overrides
 * handle the two nested objects first and the two IDs after.
 */
namespace Pos.State.Events
  {
  using Syrator.Foundation;
  using Ordering;

  public class ModifyOrderItemEvent : EventBase, IOrderEvent,IPaymentDeviceOrderEvent
    {
    private DeferredModifiersByOrderItem _deferredModifiersByOrderItem;
    private OrderItemModifiers _modifiers;
    private long _orderId;
    private int _orderItemId;

    public DeferredModifiersByOrderItem DeferredModifiersByOrderItem => _deferredModifiersByOrderItem;

    public OrderItemModifiers Modifiers => _modifiers;

    public long OrderId => _orderId;

    public int OrderItemId => _orderItemId;

    public ModifyOrderItemEvent() : base(Event.OrderItemModified, true)
      {
      // Starting with empty containers means a deserializing instance passes non-null current
      // values into the XML object readers.
      _deferredModifiersByOrderItem=new DeferredModifiersByOrderItem();
      _modifiers=new OrderItemModifiers();
      }

    /// <summary>
    /// Chaining to this() creates the empty containers first, but they are then replaced by the
    /// arguments, which may be null.
    /// </summary>
    public ModifyOrderItemEvent(long orderId,int orderItemId,OrderItemModifiers modifiers,DeferredModifiersByOrderItem deferredModifiersByOrderItem) : this()
      {
      _orderId=orderId;
      _orderItemId=orderItemId;
      _deferredModifiersByOrderItem=deferredModifiersByOrderItem;
      _modifiers=modifiers;
      }

    private void ReadXml(IXmlReader reader)
      {
      _deferredModifiersByOrderItem=reader.ReadObject(nameof(DeferredModifiersByOrderItem),_deferredModifiersByOrderItem);
      // Modifiers are read as an object list of OrderItemModifier entries, with Modifier as the
      // per-item name, while the deferred set is one nested object.
      _modifiers=reader.ReadObjectList<OrderItemModifiers,OrderItemModifier>(nameof(Modifiers),"Modifier",_modifiers);

      _orderId=reader.ReadInt64(nameof(OrderId),_orderId);
      _orderItemId=reader.ReadInt32(nameof(OrderItemId),_orderItemId);
      }

    private void WriteXml(IXmlWriter writer)
      {
      writer.WriteObject(nameof(DeferredModifiersByOrderItem),_deferredModifiersByOrderItem);
      writer.WriteObjectList(nameof(Modifiers),"Modifier",_modifiers);

      writer.WriteInt64(nameof(OrderId),_orderId);
      writer.WriteInt32(nameof(OrderItemId),_orderItemId);
      }

    protected override void Read(IReader reader)
      {
      base.Read(reader);

      // Binary order is deferred modifiers, modifiers, OrderId, then OrderItemId; Write follows
      // the same sequence.
      _deferredModifiersByOrderItem=reader.ReadObject<DeferredModifiersByOrderItem>();
      _modifiers=reader.ReadObject<OrderItemModifiers>();

      _orderId=reader.ReadInt64();
      _orderItemId=reader.ReadInt32();
      }

    protected override void Write(IWriter writer)
      {
      base.Write(writer);

      writer.WriteObject(_deferredModifiersByOrderItem);
      writer.WriteObject(_modifiers);

      writer.WriteInt64(_orderId);
      writer.WriteInt32(_orderItemId);
      }

    protected override void Read(IXmlReader reader)
      {
      base.Read(reader);

      ReadXml(reader);
      }

    protected override void Write(IXmlWriter writer)
      {
      base.Write(writer);

      WriteXml(writer);
      }
    }
  }
