/*
 * Records a party being moved to a set of tables, identified by PartyId for IPartyEvent routing.
 * The table IDs travel as an IdList: a nested object in binary, and an Int32 list with TableId as
 * the per-item name in XML.
 */
namespace Pos.State.Events
  {
  using Syrator.Foundation;

  public class MovePartyEvent : EventBase, IPartyEvent
    {
    private long _partyId;
    private IdList _tableIds;

    public long PartyId => _partyId;

    public IdList TableIds => _tableIds;

    public MovePartyEvent() : base(Event.PartyMoved, true)
      {
      }

    public MovePartyEvent(long partyId,IdList tableIds) : this()
      {
      _partyId=partyId;
      _tableIds=tableIds;
      }

    protected override void Read(IReader reader)
      {
      base.Read(reader);

      // Binary order is PartyId, then the table list; Write matches it.
      _partyId=reader.ReadInt64();
      _tableIds=reader.ReadObject<IdList>();
      }

    protected override void Write(IWriter writer)
      {
      base.Write(writer);

      writer.WriteInt64(_partyId);
      writer.WriteObject(_tableIds);
      }

    protected override void Read(IXmlReader reader)
      {
      base.Read(reader);

      _partyId=reader.ReadInt64(nameof(PartyId),_partyId);
      _tableIds=reader.ReadInt32List<IdList>(nameof(TableIds),"TableId",_tableIds);
      }

    protected override void Write(IXmlWriter writer)
      {
      base.Write(writer);

      writer.WriteInt64(nameof(PartyId),_partyId);
      writer.WriteInt32List(nameof(TableIds),"TableId",_tableIds);
      }
    }
  }
