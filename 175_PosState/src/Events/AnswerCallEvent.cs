/*
 * Defines a local call-answered event that carries a line number and serializes it after the base
 * event's fields, in both binary and XML form.
 */
namespace Pos.State.Events
{
   public class AnswerCallEvent : EventBase
   {
      public AnswerCallEvent() : base(Event.CallAnswered, isLocal: true)
      {
      }

      /// <summary>
      /// Chains to the parameterless constructor so the event kind and local flag are set before
      /// the line number is stored.
      /// </summary>
      public AnswerCallEvent(int lineNumber) : this()
      {
         this.LineNumber = lineNumber;
      }

      public int LineNumber { get; set; }

      protected override void Read(Syrator.Foundation.IReader reader)
      {
         base.Read(reader);
         // Must read in the same order that Write writes: base fields first, then the line number.
         this.LineNumber = reader.ReadInt32();
      }


      protected override void Write(Syrator.Foundation.IWriter writer)
      {
         base.Write(writer);
         writer.WriteInt32(this.LineNumber);
      }


      protected override void Read(Syrator.Foundation.IXmlReader reader)
      {
         base.Read(reader);
         this.LineNumber = reader.ReadInt32(nameof(LineNumber), LineNumber);
      }

      protected override void Write(Syrator.Foundation.IXmlWriter writer)
      {
         base.Write(writer);
         writer.WriteInt32(nameof(LineNumber), LineNumber);
      }
   }
}
