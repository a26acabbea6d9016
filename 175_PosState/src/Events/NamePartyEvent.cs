/*
 * Records a name being given to a party, carrying the party ID for IPartyEvent and an order
 * number. The properties have private setters, so values come only from the argument constructor
 * or from the two Read overloads.
 */
namespace Pos.State.Events
  {
  using Syrator.Foundation;

  [ShouldCloneState]
  public class NamePartyEvent : EventBase, IPartyEvent
    {
    public string Name {get;private set;}

    public int OrderNumber {get;private set;}

    public long PartyId {get;private set;}

    public NamePartyEvent() : base(Event.PartyNamed, true)
      {
      }

    public NamePartyEvent(long partyId,int orderNumber,string name) : this()
      {
      PartyId=partyId;
      OrderNumber=orderNumber;
      Name=name;
      }

    protected override void Read(IReader reader)
      {
      base.Read(reader);

      // Binary layout puts Name, then PartyId, then OrderNumber, which differs from the
      // constructor's argument order; Write uses the same layout as this Read.
      Name=reader.ReadString();
      PartyId=reader.ReadInt64();
      OrderNumber=reader.ReadInt32();
      }

    protected override void Read(IXmlReader reader)
      {
      base.Read(reader);

      Name=reader.ReadString(nameof(Name),Name);
      PartyId=reader.ReadInt64(nameof(PartyId),PartyId);
      OrderNumber=reader.ReadInt32(nameof(OrderNumber),OrderNumber);
      }

    protected override void Write(IWriter writer)
      {
      base.Write(writer);

      writer.WriteString(Name);
      writer.WriteInt64(PartyId);
      writer.WriteInt32(OrderNumber);
      }

    protected override void Write(IXmlWriter writer)
      {
      base.Write(writer);

      writer.WriteString(nameof(Name),Name);
      writer.WriteInt64(nameof(PartyId),PartyId);
      writer.WriteInt32(nameof(OrderNumber),OrderNumber);
      }
    }
  }
