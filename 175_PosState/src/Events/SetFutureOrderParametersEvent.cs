/*
 * Records a minute value and a flag saying whether online ordering is unavailable. Binary
 * Read/Write handle the minutes first and the flag second, and the XML pair uses elements with the
 * property names.
 */
using Syrator.Foundation;

namespace Pos.State.Events
{
	public class SetFutureOrderParametersEvent:EventBase
	{
		public int Minutes { get; set; }
		public bool OnlineOrderingUnavailable { get; set; }


		/// <summary>
		/// The base call fixes the event kind as FutureOrderParametersSet and marks it to be
		/// serialized.
		/// </summary>
		public SetFutureOrderParametersEvent() : base(Event.FutureOrderParametersSet, mustSerialize: true) { }

		public SetFutureOrderParametersEvent(int minutes, bool onlineOrderingUnavailable) : this()
		{
			Minutes = minutes;
			OnlineOrderingUnavailable = onlineOrderingUnavailable;
		}
		/// <summary>
		/// Must read the same order Write uses: a 32-bit minutes value, then a boolean.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			Minutes = reader.ReadInt32();
			OnlineOrderingUnavailable = reader.ReadBoolean();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(Minutes);
			writer.WriteBoolean(OnlineOrderingUnavailable);

		}

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			Minutes = reader.ReadInt32("Minutes", Minutes);
			OnlineOrderingUnavailable = reader.ReadBoolean("OnlineOrderingUnavailable", OnlineOrderingUnavailable);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32("Minutes", Minutes);
			writer.WriteBoolean("OnlineOrderingUnavailable", OnlineOrderingUnavailable);
		}

	}
}
