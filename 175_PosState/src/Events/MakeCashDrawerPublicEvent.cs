/*
 * Records that a till's cash drawer was made public, with its starting bank amount held as a
 * decimal. The fields are read-only outside the class. They are set either by the argument
 * constructor or by one of the two Read overloads during deserialization.
 */
namespace Pos.State.Events
  {
  using Syrator.Foundation;

  public class MakeCashDrawerPublicEvent : EventBase
    {
    private int _cashDrawerId;
    private decimal _startingBank;
    private int _tillNumber;

    public int CashDrawerId => _cashDrawerId;

    public decimal StartingBank => _startingBank;

    public int TillNumber => _tillNumber;

    public MakeCashDrawerPublicEvent() : base(Event.CashDrawerMadePublic, true)
      {
      }

    /// <summary>
    /// The constructor takes the till number first, while both serialized forms put CashDrawerId
    /// first, so argument order does not match stream order.
    /// </summary>
    public MakeCashDrawerPublicEvent(int tillNumber,int cashDrawerId,decimal dStartingBank) : this()
      {
      _tillNumber=tillNumber;
      _cashDrawerId=cashDrawerId;
      _startingBank=dStartingBank;
      }

    protected override void Read(IReader reader)
      {
      base.Read(reader);

      // Binary order is drawer ID, then starting bank, then till number, and it matches Write
      // exactly; reordering one side alone would misread the stream.
      _cashDrawerId=reader.ReadInt32();
      _startingBank=reader.ReadDecimal();
      _tillNumber=reader.ReadInt32();
      }

    protected override void Write(IWriter writer)
      {
      base.Write(writer);

      writer.WriteInt32(_cashDrawerId);
      writer.WriteDecimal(_startingBank);
      writer.WriteInt32(_tillNumber);
      }

    protected override void Read(IXmlReader reader)
      {
      base.Read(reader);

      _cashDrawerId=reader.ReadInt32(nameof(CashDrawerId),_cashDrawerId);
      _startingBank=reader.ReadDecimal(nameof(StartingBank),_startingBank);
      _tillNumber=reader.ReadInt32(nameof(TillNumber),_tillNumber);
      }

    protected override void Write(IXmlWriter writer)
      {
      base.Write(writer);

      writer.WriteInt32(nameof(CashDrawerId),_cashDrawerId);
      writer.WriteDecimal(nameof(StartingBank),_startingBank);
      writer.WriteInt32(nameof(TillNumber),_tillNumber);
      }
    }
  }
