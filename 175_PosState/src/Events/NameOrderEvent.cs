/*
 * Records a name being given to an order, keyed by OrderId and also carrying the order number.
 * Both Read overloads come before the Write overloads in the file, but each read/write pair
 * handles the same three fields.
 */
namespace Pos.State.Events
  {
  using Syrator.Foundation;

  [ShouldCloneState]
  public class NameOrderEvent : EventBase, IOrderEvent
    {
    /// <summary>
    /// These properties have public setters, so values can change after construction as well as
    /// during Read.
    /// </summary>
    public string Name {get;set;}

    public long OrderId {get;set;}

    public int OrderNumber {get;set;}

    public NameOrderEvent() : base(Event.OrderNamed, true)
      {
      }

    public NameOrderEvent(long orderId,int orderNumber,string name) : this()
      {
      OrderId=orderId;
      OrderNumber=orderNumber;
      Name=name;
      }

    protected override void Read(IReader reader)
      {
      base.Read(reader);

      // Binary order is Name, then OrderId, then OrderNumber, matched by the binary Write below.
      Name=reader.ReadString();
      OrderId=reader.ReadInt64();
      OrderNumber=reader.ReadInt32();
      }

    protected override void Read(IXmlReader reader)
      {
      base.Read(reader);

      Name=reader.ReadString(nameof(Name),Name);
      OrderId=reader.ReadInt64(nameof(OrderId),OrderId);
      OrderNumber=reader.ReadInt32(nameof(OrderNumber),OrderNumber);
      }

    protected override void Write(IWriter writer)
      {
      base.Write(writer);

      writer.WriteString(Name);
      writer.WriteInt64(OrderId);
      writer.WriteInt32(OrderNumber);
      }

    protected override void Write(IXmlWriter writer)
      {
      base.Write(writer);

      writer.WriteString(nameof(Name),Name);
      writer.WriteInt64(nameof(OrderId),OrderId);
      writer.WriteInt32(nameof(OrderNumber),OrderNumber);
      }
    }
  }
