/*
 * Records that a call on a given line was put on hold. LineNumber is the only value the event
 * adds, and it is written after the base event's data in both the binary and the XML form.
 */
namespace Pos.State.Events
  {
  using Syrator.Foundation;

  public class HoldCallEvent : EventBase
    {
    public int LineNumber {get;set;}

    public HoldCallEvent() : base(Event.CallHeld, true)
      {
      }

    public HoldCallEvent(int lineNumber) : this()
      {
      LineNumber=lineNumber;
      }

    protected override void Read(IReader reader)
      {
      base.Read(reader);

      // The binary Read and Write each handle one Int32 at the same position after the base data,
      // so a change to one must be made to the other.
      LineNumber=reader.ReadInt32();
      }

    protected override void Write(IWriter writer)
      {
      base.Write(writer);

      writer.WriteInt32(LineNumber);
      }

    protected override void Read(IXmlReader reader)
      {
      base.Read(reader);

      LineNumber=reader.ReadInt32(nameof(LineNumber),LineNumber);
      }

    protected override void Write(IXmlWriter writer)
      {
      base.Write(writer);

      writer.WriteInt32(nameof(LineNumber),LineNumber);
      }
    }
  }
