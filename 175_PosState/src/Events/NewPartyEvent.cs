/*
 * Records a new party with its ID, name, guest count and training flag, routed as an IPartyEvent.
 * Values are set by the argument constructor or by deserialization. The binary and XML forms both
 * list the fields alphabetically by field name.
 */
namespace Pos.State.Events
  {
  using Syrator.Foundation;

  public class NewPartyEvent : EventBase, IPartyEvent
    {
    private int _guestCount;
    /// <summary>
    /// In XML, IsTraining uses a literal false as the second argument on both read and write,
    /// matching the XmlSerializeDefault of false on this field.
    /// </summary>
    [XmlSerializeDefault("false")]
    [XmlSerializeName("IsTraining")]
    private bool _isTraining;
    private string _name;
    private long _partyId;

    public int GuestCount => _guestCount;

    public bool IsTraining => _isTraining;

    public string Name => _name;

    public long PartyId => _partyId;

    public NewPartyEvent() : base(Event.PartyNewed, true)
      {
      }

    public NewPartyEvent(long partyId,string name,int guestCount,bool isTraining) : this()
      {
      _partyId=partyId;
      _name=name;
      _guestCount=guestCount;
      _isTraining=isTraining;
      }

    protected override void Read(IReader reader)
      {
      base.Read(reader);

      // Binary order is GuestCount, IsTraining, Name, then PartyId. Write uses the same order, so
      // a new field must go in at the same position in both.
      _guestCount=reader.ReadInt32();
      _isTraining=reader.ReadBoolean();
      _name=reader.ReadString();
      _partyId=reader.ReadInt64();
      }

    protected override void Write(IWriter writer)
      {
      base.Write(writer);

      writer.WriteInt32(_guestCount);
      writer.WriteBoolean(_isTraining);
      writer.WriteString(_name);
      writer.WriteInt64(_partyId);
      }

    protected override void Read(IXmlReader reader)
      {
      base.Read(reader);

      _guestCount=reader.ReadInt32(nameof(GuestCount),_guestCount);
      _isTraining=reader.ReadBoolean(nameof(IsTraining),false);
      _name=reader.ReadString(nameof(Name),_name);
      _partyId=reader.ReadInt64(nameof(PartyId),_partyId);
      }

    protected override void Write(IXmlWriter writer)
      {
      base.Write(writer);

      writer.WriteInt32(nameof(GuestCount),_guestCount);
      writer.WriteBoolean(nameof(IsTraining),_isTraining,false);
      writer.WriteString(nameof(Name),_name);
      writer.WriteInt64(nameof(PartyId),_partyId);
      }
    }
  }
