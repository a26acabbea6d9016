/*
 * Describes one skim from a till: business date, duration, id, optional legacy id, location, till
 * and till transaction numbers, amount, time and optional user. Write and Read handle these fields
 * in one fixed sequence.
 */
using System;
using Syrator.Foundation;

namespace Pos.Historical
{
	public class HistoricalSkimEvent :  ISerialize
	{
		public DateTime BusinessDate { get; set; }
		public TimeSpan Duration { get; set; }
		public Guid Id { get; set; }
		public int? LegacyId { get; set; }
		public Guid LocationId { get; set; }
		public int TillNumber { get; set; }
		public int TillTransactionNumber { get; set; }
		public decimal SkimAmount { get; set; }
		public DateTimeOffset SkimTime { get; set; }
		public Guid? UserId { get; set; }

		#region Serialization

		/// <summary>
		/// The read sequence mirrors Write field for field. LegacyId and UserId use the nullable
		/// readers because they may be absent.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			BusinessDate = reader.ReadDateTime();
			Duration = reader.ReadTimeSpan();
			Id = reader.ReadGuid();
			LegacyId = reader.ReadInt32Null();
			LocationId = reader.ReadGuid();
			TillNumber = reader.ReadInt32();
			TillTransactionNumber = reader.ReadInt32();
			SkimAmount = reader.ReadDecimal();
			SkimTime = reader.ReadDateTimeOffset();
			UserId = reader.ReadGuidNull();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteDateTime(BusinessDate);
			writer.WriteTimeSpan(Duration);
			writer.WriteGuid(Id);
			writer.WriteInt32Null(LegacyId);
			writer.WriteGuid(LocationId);
			writer.WriteInt32(TillNumber);
			writer.WriteInt32(TillTransactionNumber);
			writer.WriteDecimal(SkimAmount);
			writer.WriteDateTimeOffset(SkimTime);
			writer.WriteGuidNull(UserId);
		}

		#endregion
	}
}
