/*
 * Defines ScheduledEvent subclasses, each of which passes its event type to the base constructor.
 * The two price-change events are marked obsolete. They extend the base Read methods by reading a
 * PriceChangeId after the base fields, in both binary and XML. The end-of-day event adds no fields
 * and uses the base serialization.
 */
using System;
using Syrator.Credit.Core;
using Syrator.Foundation;
using Syrator.SecurityAuditing.Persistence;

namespace Pos
{
	[Obsolete]
	public class DisablePriceChangeEvent: ScheduledEvent
	{
        public int PriceChangeId { get; set; }

		#region Constructors

        /// <summary>
        /// This fixes the type to DeactivatePriceChange.
        /// </summary>
        public DisablePriceChangeEvent() : base(ScheduledEventType.DeactivatePriceChange)
		{
		}

		#endregion

		#region ISerialize implementation

		protected override void Read(IReader reader)
		{
			// The base fields come first, so PriceChangeId must follow them in the stream.
			base.Read(reader);
            PriceChangeId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
		}

		#endregion

		#region IXmlSerialize implementation

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
            // If the element is missing, the current PriceChangeId is kept.
            PriceChangeId = reader.ReadInt32("PriceChangeId", PriceChangeId);
		}

		protected override void Write(IXmlWriter writer)
		{
		}

		#endregion
	}

	[Serializable]
	public class EndOfDayEvent: ScheduledEvent
	{

		#region Constructors

		/// <summary>
		/// This only sets the EndOfDay type.
		/// </summary>
		public EndOfDayEvent():base(ScheduledEventType.EndOfDay){}

		#endregion
	}

	[Obsolete]
	public class PriceChangeEvent: ScheduledEvent
	{
        public int PriceChangeId { get; set; }

		#region Constructors

        /// <summary>
        /// This fixes the type to ActivatePriceChange.
        /// </summary>
        public PriceChangeEvent() : base(ScheduledEventType.ActivatePriceChange)
		{
		}

		#endregion

		#region ISerialize implementation

		protected override void Read(IReader reader)
		{
			// As in the deactivate event, the base fields are read before PriceChangeId.
			base.Read(reader);
            PriceChangeId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
		}

		#endregion

		#region IXmlSerialize implementation

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
            PriceChangeId = reader.ReadInt32("PriceChangeId", PriceChangeId);
		}

		protected override void Write(IXmlWriter writer)
		{
		}

		#endregion
	}
}
