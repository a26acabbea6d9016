/*
 * Records a new tab: a party ID and an order Guid, with an optional name, guest count, destination
 * and training flag. It implements IPartyEvent, so it is routed by PartyId even though it also
 * carries an order Guid. Fields are set by the constructor or by the Read overloads.
 */
namespace Pos.State.Events
  {
  using System;
  using Syrator.Foundation;

  public class NewTabEvent : EventBase, IPartyEvent
    {
    private int _destinationId;
    private int _guestCount;
    [XmlSerializeDefault("false")]
    [XmlSerializeName("IsTraining")]
    private bool _isTraining;
    /// <summary>
    /// The name may be null. The binary form uses ReadStringNull and WriteStringNull for it, so a
    /// tab with no name comes back as null.
    /// </summary>
    [SerializeNull]
    private string _name;
    private Guid _orderGuid;
    private long _partyId;

    public int DestinationId => _destinationId;

    public int GuestCount => _guestCount;

    public bool IsTraining => _isTraining;

    public string Name => _name;

    public Guid OrderGuid => _orderGuid;

    public long PartyId => _partyId;

    public NewTabEvent() : base(Event.TabNewed, true)
      {
      }

    /// <summary>
    /// Arguments arrive with orderGuid first but are assigned in field order. The serialized order
    /// is alphabetical by field name and does not follow the parameters.
    /// </summary>
    public NewTabEvent(Guid orderGuid,long partyId,string name,int guestCount,int destinationId,bool isTraining) : this()
      {
      _destinationId=destinationId;
      _orderGuid=orderGuid;
      _partyId=partyId;
      _name=name;
      _guestCount=guestCount;
      _isTraining=isTraining;
      }

    protected override void Read(IReader reader)
      {
      base.Read(reader);

      // Binary order is DestinationId, GuestCount, IsTraining, Name, OrderGuid, then PartyId;
      // Write must keep the same sequence.
      _destinationId=reader.ReadInt32();
      _guestCount=reader.ReadInt32();
      _isTraining=reader.ReadBoolean();
      _name=reader.ReadStringNull();
      _orderGuid=reader.ReadGuid();
      _partyId=reader.ReadInt64();
      }

    protected override void Write(IWriter writer)
      {
      base.Write(writer);

      writer.WriteInt32(_destinationId);
      writer.WriteInt32(_guestCount);
      writer.WriteBoolean(_isTraining);
      writer.WriteStringNull(_name);
      writer.WriteGuid(_orderGuid);
      writer.WriteInt64(_partyId);
      }

    protected override void Read(IXmlReader reader)
      {
      base.Read(reader);

      _destinationId=reader.ReadInt32(nameof(DestinationId),_destinationId);
      _guestCount=reader.ReadInt32(nameof(GuestCount),_guestCount);
      // A literal false is passed for IsTraining on both XML read and write instead of the field,
      // matching its XmlSerializeDefault.
      _isTraining=reader.ReadBoolean(nameof(IsTraining),false);
      _name=reader.ReadString(nameof(Name),_name);
      _orderGuid=reader.ReadGuid(nameof(OrderGuid),_orderGuid);
      _partyId=reader.ReadInt64(nameof(PartyId),_partyId);
      }

    protected override void Write(IXmlWriter writer)
      {
      base.Write(writer);

      writer.WriteInt32(nameof(DestinationId),_destinationId);
      writer.WriteInt32(nameof(GuestCount),_guestCount);
      writer.WriteBoolean(nameof(IsTraining),_isTraining,false);
      writer.WriteString(nameof(Name),_name);
      writer.WriteGuid(nameof(OrderGuid),_orderGuid);
      writer.WriteInt64(nameof(PartyId),_partyId);
      }
    }
  }
