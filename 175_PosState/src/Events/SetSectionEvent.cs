/*
 * Records that a section id is assigned to a target terminal. Both values are 32-bit ints with
 * public setters, and they are written in the order terminal, then section.
 */
using Syrator.Foundation;

namespace Pos.State.Events
{
	public class SetSectionEvent : EventBase
	{
		public int TargetTerminalId { get; set; }

		public int SectionId { get; set; }

		public SetSectionEvent()
			: base(Event.SectionSet, mustSerialize: true)
		{
		}

		/// <summary>
		/// The terminalId argument is stored in TargetTerminalId, which is the id this event
		/// targets.
		/// </summary>
		public SetSectionEvent(int terminalId, int sectionId)
			: this()
		{
			TargetTerminalId = terminalId;
			SectionId = sectionId;
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			TargetTerminalId = reader.ReadInt32();
			SectionId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(TargetTerminalId);
			writer.WriteInt32(SectionId);
		}

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			TargetTerminalId = reader.ReadInt32("TargetTerminalId", TargetTerminalId);
			SectionId = reader.ReadInt32("SectionId", SectionId);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32("TargetTerminalId", TargetTerminalId);
			writer.WriteInt32("SectionId", SectionId);
		}
	}
}
