using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The scheduled end of the business day.
	/// </summary>
	[DataContract]
	public class EndOfDayEvent : ScheduledEvent
	{

		public EndOfDayEvent() : base(ScheduledEventType.EndOfDay)
		{
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
		}
	}
}
