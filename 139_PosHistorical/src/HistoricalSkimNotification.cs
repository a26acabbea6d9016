/*
 * Records a till prompt about excess cash: amount, location, till number, when the prompt started
 * and when it was dismissed, and an optional user. Write and Read handle the fields in one fixed
 * order.
 */
using System;
using Syrator.Foundation;

namespace Pos.Historical
{
	public class HistoricalSkimNotification :  ISerialize
	{
		public DateTime BusinessDate { get; set; }
		public decimal ExcessCashAmount { get; set; }
		public Guid Id { get; set; }
		/// <summary>Should only be populated for migrated data.</summary>
		public int? LegacyId { get; set; }
		public Guid LocationId { get; set; }
		public int TillNumber { get; set; }
		public DateTimeOffset PromptInitiated { get; set; }
		public DateTimeOffset PromptDismissed { get; set; }
		public Guid? UserId { get; set; }

		/// <summary>
		/// Reads fields in the exact order Write produces them. Changing the order in one method
		/// without the other misaligns every following field.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			BusinessDate = reader.ReadDateTime();
			ExcessCashAmount = reader.ReadDecimal();
			Id = reader.ReadGuid();
			// LegacyId round-trips as a nullable int, so a null value survives serialization.
			LegacyId = reader.ReadInt32Null();
			LocationId = reader.ReadGuid();
			TillNumber = reader.ReadInt32();
			PromptInitiated = reader.ReadDateTimeOffset();
			PromptDismissed = reader.ReadDateTimeOffset();
			UserId = reader.ReadGuidNull();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteDateTime(BusinessDate);
			writer.WriteDecimal(ExcessCashAmount);
			writer.WriteGuid(Id);
			writer.WriteInt32Null(LegacyId);
			writer.WriteGuid(LocationId);
			writer.WriteInt32(TillNumber);
			writer.WriteDateTimeOffset(PromptInitiated);
			writer.WriteDateTimeOffset(PromptDismissed);
			writer.WriteGuidNull(UserId);
		}
	}
}
