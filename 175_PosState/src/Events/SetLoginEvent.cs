/*
 * Records login data for a target employee: a login type, a data byte array, an optional salt, and
 * an optional consent date. The login type travels as a single byte in the binary form and as a
 * named enum in XML. Data is written with the plain byte-array call, while Salt and ConsentDate
 * use the null-aware forms.
 */
using System;
using Syrator.Foundation;
using Pos.State.Data;

namespace Pos.State.Events
{
	public class SetLoginEvent : EventBase
	{
		[SerializeNull]
		public DateTime? ConsentDate { get; private set; }

		public byte[] Data { get;private set; }

		public LoginType LoginType { get; private set; }

		/// <summary>
		/// Salt may be null, so it is written and read with the null-aware byte-array calls. Data
		/// uses the plain calls.
		/// </summary>
		[SerializeNull]
		public byte[] Salt { get; private set; }

		public int TargetEmployeeId { get; private set; }

		public SetLoginEvent()
			: base(Event.LoginSet, mustSerialize: true)
		{
		}

		public SetLoginEvent(int targetEmployeeId, LoginType type, byte[] data, byte[] salt, DateTime? consentDate)
			: this()
		{
			TargetEmployeeId = targetEmployeeId;
			LoginType = type;
			Data = data;
			Salt = salt;
			ConsentDate = consentDate;
		}

		/// <summary>
		/// Order must mirror Write exactly: Data, LoginType byte, Salt, employee id, consent date.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			Data = reader.ReadByteArray();
			// The byte is cast back to LoginType, so the enum's values must fit in one byte to
			// round-trip.
			LoginType = (LoginType)reader.ReadByte();
			Salt = reader.ReadByteArrayNull();
			TargetEmployeeId = reader.ReadInt32();
			ConsentDate = reader.ReadDateTimeNull();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteByteArray(Data);
			writer.WriteByte((byte)LoginType);
			writer.WriteByteArrayNull(Salt);
			writer.WriteInt32(TargetEmployeeId);
			writer.WriteDateTimeNull(ConsentDate);
		}

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			Data = reader.ReadByteArray("Data", Data);
			LoginType = reader.ReadEnum("LoginType",LoginType);
			Salt = reader.ReadByteArray("Salt", Salt);
			TargetEmployeeId = reader.ReadInt32("TargetEmployeeId", TargetEmployeeId);
			ConsentDate = reader.ReadDateTimeNull("ConsentDate", ConsentDate);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			writer.WriteByteArray("Data", Data);
			writer.WriteEnum("LoginType",LoginType);
			writer.WriteByteArray("Salt", Salt);
			writer.WriteInt32("TargetEmployeeId", TargetEmployeeId);
			writer.WriteDateTimeNull("ConsentDate", ConsentDate);
		}
	}
}
