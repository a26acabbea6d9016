/*
 * Records contact details for a party: a contact method and the contact string that goes with it.
 * The method travels as one byte in the binary form and as a named enum in XML. The properties are
 * read-only, so the values are set only by the constructor or by one of the Read methods.
 */
using Syrator.Foundation;

namespace Pos.State.Events
{
	public class SetPartyContactDataEvent:EventBase, IPartyEvent
	{
		private string _contactData;
		/// <summary>
		/// Written as a single byte, so ContactMethod values must fit in 0 to 255 to survive a
		/// binary round-trip.
		/// </summary>
		private ContactMethod _contactMethod;
		private long _partyId;

		public string ContactData
		{
			get
			{
				return _contactData;
			}
		}

		public ContactMethod ContactMethod
		{
			get
			{
				return _contactMethod;
			}
		}

		public long PartyId
		{
			get
			{
				return _partyId;
			}
		}

		public SetPartyContactDataEvent()
			: base(Event.PartyContactDataUpdated, mustSerialize: true)
		{
		}

		public SetPartyContactDataEvent(long partyId, ContactMethod contactMethod, string contactData)
			: this()
		{
			_contactData = contactData;
			_contactMethod = contactMethod;
			_partyId = partyId;
		}

		/// <summary>
		/// The contact string is read with the plain string call, which matches the WriteString in
		/// Write. The order is string, then method byte, then party id.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_contactData = reader.ReadString();
			_contactMethod = (ContactMethod)reader.ReadByte();
			_partyId = reader.ReadInt64();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteString(_contactData);
			writer.WriteByte((byte)_contactMethod);
			writer.WriteInt64(_partyId);
		}

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			_contactData = reader.ReadString("ContactData", _contactData);
			_contactMethod = reader.ReadEnum("ContactMethod", _contactMethod);
			_partyId = reader.ReadInt64("PartyId", _partyId);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			writer.WriteString("ContactData", _contactData);
			writer.WriteEnum("ContactMethod", _contactMethod);
			writer.WriteInt64("PartyId", _partyId);
		}
	}
}
