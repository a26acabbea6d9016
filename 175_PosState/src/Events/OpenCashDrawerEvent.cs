/*
 * Records a cash drawer being opened, along with the ID of the employee who approved it. Both
 * values are read-only. They are set by the constructor or by the binary and XML Read overloads.
 */
namespace Pos.State.Events
  {
  using Syrator.Foundation;

  public class OpenCashDrawerEvent : EventBase
    {
    private int _approverEmployeeId;
    private int _cashDrawerId;

    public int ApproverEmployeeId => _approverEmployeeId;

    public int CashDrawerId => _cashDrawerId;

    public OpenCashDrawerEvent() : base(Event.CashDrawerOpened, true)
      {
      }

    /// <summary>
    /// The constructor takes the drawer ID first, whereas both serialized forms put the approver
    /// first.
    /// </summary>
    public OpenCashDrawerEvent(int cashDrawerId,int approverEmployeeId) : this()
      {
      _approverEmployeeId=approverEmployeeId;
      _cashDrawerId=cashDrawerId;
      }

    protected override void Read(IReader reader)
      {
      base.Read(reader);

      // Binary order is approver, then drawer, mirrored by Write. Swapping the order on one side
      // alone would exchange the two IDs on read.
      _approverEmployeeId=reader.ReadInt32();
      _cashDrawerId=reader.ReadInt32();
      }

    protected override void Write(IWriter writer)
      {
      base.Write(writer);

      writer.WriteInt32(_approverEmployeeId);
      writer.WriteInt32(_cashDrawerId);
      }

    protected override void Read(IXmlReader reader)
      {
      base.Read(reader);

      _approverEmployeeId=reader.ReadInt32(nameof(ApproverEmployeeId),_approverEmployeeId);
      _cashDrawerId=reader.ReadInt32(nameof(CashDrawerId),_cashDrawerId);
      }

    protected override void Write(IXmlWriter writer)
      {
      base.Write(writer);

      writer.WriteInt32(nameof(ApproverEmployeeId),_approverEmployeeId);
      writer.WriteInt32(nameof(CashDrawerId),_cashDrawerId);
      }
    }
  }
