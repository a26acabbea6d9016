/*
 * Captures a hold placed on a set of items in one order for a number of minutes. It implements
 * IOrderEvent so it can be routed by OrderId. The parameterless constructor leaves every field
 * unset, and a Read overload then fills them from the stream.
 */
namespace Pos.State.Events
  {
  using Syrator.Foundation;

  public class HoldItemsEvent : EventBase, IOrderEvent
    {
    /// <summary>
    /// Minutes is a byte, so a hold can only be expressed as 0 to 255 minutes.
    /// </summary>
    private byte _minutes;
    private long _orderId;
    private IdList _orderItemIds;

    public byte Minutes => _minutes;

    public long OrderId => _orderId;

    public IdList OrderItemIds => _orderItemIds;

    public HoldItemsEvent() : base(Event.ItemsHeld, true)
      {
      }

    public HoldItemsEvent(long orderId, IdList orderItemIds, byte minutes) : this()
      {
      _orderId=orderId;
      _orderItemIds=orderItemIds;
      _minutes=minutes;
      }

    protected override void Read(IReader reader)
      {
      base.Read(reader);

      // Binary layout after the base data is Minutes, then OrderId, then the ID list. Write emits
      // the same order, and the two must stay in step.
      _minutes=reader.ReadByte();
      _orderId=reader.ReadInt64();
      _orderItemIds=reader.ReadObject<IdList>();
      }

    protected override void Write(IWriter writer)
      {
      base.Write(writer);

      writer.WriteByte(_minutes);
      writer.WriteInt64(_orderId);
      writer.WriteObject(_orderItemIds);
      }

    protected override void Read(IXmlReader reader)
      {
      base.Read(reader);

      _minutes=reader.ReadByte(nameof(Minutes),_minutes);
      _orderId=reader.ReadInt64(nameof(OrderId),_orderId);
      // In XML the IDs go through the Int32 list helpers under the OrderItemIds name, with
      // OrderItemId as the per-item name.
      _orderItemIds=reader.ReadInt32List<IdList>(nameof(OrderItemIds),"OrderItemId",_orderItemIds);
      }

    protected override void Write(IXmlWriter writer)
      {
      base.Write(writer);

      writer.WriteByte(nameof(Minutes),_minutes);
      writer.WriteInt64(nameof(OrderId),_orderId);
      writer.WriteInt32List(nameof(OrderItemIds),"OrderItemId",_orderItemIds);
      }
    }
  }
