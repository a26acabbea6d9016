/*
 * Records the creation of an order. It carries the order's Guid and numeric ID, lane, destination,
 * shift, training flag, pickup time and optional customer contact details. The short constructor
 * covers the core identifiers, and the full one is the one Newtonsoft.Json uses when
 * deserializing. The binary and XML overrides both handle the fields in alphabetical field-name
 * order.
 */
namespace Pos.State.Events
  {
  using System;
  using Syrator.Foundation;
  using Newtonsoft.Json;

  [ShouldCloneState]
  public class NewOrderEvent : EventBase, IOrderEvent
    {
    /// <summary>
    /// The three customer contact strings may be null; the binary form uses the null-aware string
    /// calls, so a null comes back as null.
    /// </summary>
    [SerializeNull]
    private string _customerEmail;
    [SerializeNull]
    private string _customerName;
    [SerializeNull]
    private string _customerPhone;
    private int _destinationId;
    /// <summary>
    /// In XML, IsTraining is read and written with a literal false as the second argument rather
    /// than the field, in line with the XmlSerializeDefault attribute here.
    /// </summary>
    [XmlSerializeDefault("false")]
    [XmlSerializeName("IsTraining")]
    private bool _isTraining;
    private int _laneId;
    private long _orderId;
    private Guid _orderGuid;
    private DateTime _pickupTime;
    [SerializeNull]
    private Guid _shiftId;

    public string CustomerEmail => _customerEmail;

    public string CustomerName => _customerName;

    public string CustomerPhone => _customerPhone;

    public int DestinationId => _destinationId;

    public bool IsTraining => _isTraining;

    public int LaneId => _laneId;

    public Guid OrderGuid => _orderGuid;

    public long OrderId => _orderId;

    public int OrderNumber { get; }

    public DateTime PickupTime => _pickupTime;

    public Guid ShiftId => _shiftId;

    public NewOrderEvent() : base(Event.OrderNewed, true)
      {
      }

    /// <summary>
    /// This overload leaves IsTraining false, PickupTime at default(DateTime) and the customer
    /// strings null.
    /// </summary>
    public NewOrderEvent(Guid orderGuid,long orderId,int laneId,Guid shiftId,int destinationId) : this()
      {
      _orderGuid=orderGuid;
      _orderId=orderId;
      _laneId=laneId;
      _destinationId=destinationId;
      _shiftId=shiftId;
      }

    /// <summary>
    /// JsonConstructor tells Newtonsoft.Json to build instances through this constructor, matching
    /// JSON properties to its parameters by name, since the backing fields have no setters.
    /// </summary>
    [JsonConstructor]
    public NewOrderEvent(Guid orderGuid,long orderId,int laneId,Guid shiftId,int destinationId,bool isTraining,DateTime pickupTime,string customerName,string customerPhone,string customerEmail) : this()
      {
      _orderGuid=orderGuid;
      _orderId=orderId;
      _laneId=laneId;
      _destinationId=destinationId;

      _isTraining=isTraining;
      _pickupTime=pickupTime;
      _customerName=customerName;
      _customerPhone=customerPhone;
      _customerEmail=customerEmail;
      _shiftId=shiftId;
      }

    protected override void Read(IReader reader)
      {
      // Field order after the base data must match Write exactly; a new field has to be added at
      // the same position in both.
      base.Read(reader);

      _customerEmail=reader.ReadStringNull();
      _customerName=reader.ReadStringNull();
      _customerPhone=reader.ReadStringNull();
      _destinationId=reader.ReadInt32();
      _isTraining=reader.ReadBoolean();
      _laneId=reader.ReadInt32();
      _orderGuid=reader.ReadGuid();
      _orderId=reader.ReadInt64();
      _pickupTime=reader.ReadDateTime();
      // ShiftId is stored in binary as a nullable Guid; if the stream holds null,
      // GetValueOrDefault turns it into default(Guid).
      _shiftId=reader.ReadGuidNull().GetValueOrDefault();
      }

    protected override void Write(IWriter writer)
      {
      base.Write(writer);

      writer.WriteStringNull(_customerEmail);
      writer.WriteStringNull(_customerName);
      writer.WriteStringNull(_customerPhone);
      writer.WriteInt32(_destinationId);
      writer.WriteBoolean(_isTraining);
      writer.WriteInt32(_laneId);
      writer.WriteGuid(_orderGuid);
      writer.WriteInt64(_orderId);
      writer.WriteDateTime(_pickupTime);
      writer.WriteGuidNull(_shiftId);
      }

    protected override void Read(IXmlReader reader)
      {
      base.Read(reader);

      _customerEmail=reader.ReadString(nameof(CustomerEmail),_customerEmail);
      _customerName=reader.ReadString(nameof(CustomerName),_customerName);
      _customerPhone=reader.ReadString(nameof(CustomerPhone),_customerPhone);
      _destinationId=reader.ReadInt32(nameof(DestinationId),_destinationId);
      _isTraining=reader.ReadBoolean(nameof(IsTraining),false);
      _laneId=reader.ReadInt32(nameof(LaneId),_laneId);
      _orderGuid=reader.ReadGuid(nameof(OrderGuid),_orderGuid);
      _orderId=reader.ReadInt64(nameof(OrderId),_orderId);
      _pickupTime=reader.ReadDateTime(nameof(PickupTime),_pickupTime);
      _shiftId=reader.ReadGuid(nameof(ShiftId),_shiftId);
      }

    protected override void Write(IXmlWriter writer)
      {
      base.Write(writer);

      writer.WriteString(nameof(CustomerEmail),_customerEmail);
      writer.WriteString(nameof(CustomerName),_customerName);
      writer.WriteString(nameof(CustomerPhone),_customerPhone);
      writer.WriteInt32(nameof(DestinationId),_destinationId);
      writer.WriteBoolean(nameof(IsTraining),_isTraining,false);
      writer.WriteInt32(nameof(LaneId),_laneId);
      writer.WriteGuid(nameof(OrderGuid),_orderGuid);
      writer.WriteInt64(nameof(OrderId),_orderId);
      writer.WriteDateTime(nameof(PickupTime),_pickupTime);
      writer.WriteGuid(nameof(ShiftId),_shiftId);
      }
    }
  }
