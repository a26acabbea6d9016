/*
 * Records a new guest count for a party identified by a 64-bit id. The binary form writes the
 * count before the id, and the XML form uses the elements GuestCount and PartyId.
 */
using Syrator.Foundation;

namespace Pos.State.Events
{
	public class SetGuestCountEvent : EventBase, IPartyEvent
	{
		private int _guestCount;

		private long _partyId;

		public int GuestCount => _guestCount;

		public long PartyId => _partyId;

		public SetGuestCountEvent()
			: base(Event.GuestCountSet, mustSerialize: true)
		{
		}

		public SetGuestCountEvent(long partyId, int guestCount)
			: this()
		{
			_partyId = partyId;
			_guestCount = guestCount;
		}

		/// <summary>
		/// Mirrors Write: the 32-bit count comes first, then the 64-bit party id.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_guestCount = reader.ReadInt32();
			_partyId = reader.ReadInt64();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(_guestCount);
			writer.WriteInt64(_partyId);
		}

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			_guestCount = reader.ReadInt32("GuestCount", _guestCount);
			_partyId = reader.ReadInt64("PartyId", _partyId);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32("GuestCount", _guestCount);
			writer.WriteInt64("PartyId", _partyId);
		}
	}
}
