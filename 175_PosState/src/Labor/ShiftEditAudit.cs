using System;
using Syrator.Foundation;

namespace Pos.State.Labor 
{
	public class ShiftEditAudit : ISerialize, IXmlSerialize
	{
		/// <summary>
		/// Marker value for a field that does not apply, also the default Reason.
		/// </summary>
		public const string NotAvailable = "N/A";

		/// <summary>Employee who made the edit to the shift</summary>
		[SerializeNull()]
		public int? EditedByEmployeeId { get; set; }
		
		/// <summary>User who made the edit to the shift. If from Login, this will be Guid.Empty</summary>
		[SerializeNull()]
		public Guid? EditedByUserId { get; set; }
		
		/// <summary>Time the edit was made to the shift</summary>
		public DateTimeOffset EditTime { get; set; }
		
		/// <summary>Field that was changed</summary>
		public string Field { get; set; }
		
		/// <summary>New value was changed to or NotAvailable if N/A</summary>
		[SerializeNull()]
		public string NewValue { get; set; }
		
		/// <summary>Original value before the change or NotAvailable if N/A</summary>
		[SerializeNull()]
		public string OriginalValue { get; set; }
		
		/// <summary>Reason the shift was edited</summary>
		[SerializeNull()]
		public string Reason { get; set; } = "N/A";
		
		/// <summary>
		/// The binary order runs employee, user, time, field, new, old, reason. Write must follow
		/// the same order.
		/// </summary>
		public void Read(IReader reader)
		{
			EditedByEmployeeId = reader.ReadInt32Null();
			EditedByUserId = reader.ReadGuidNull();
			EditTime = reader.ReadDateTimeOffset();
			Field = reader.ReadString();
			NewValue = reader.ReadStringNull();
			OriginalValue = reader.ReadStringNull();
			Reason = reader.ReadStringNull();
		}

		/// <summary>
		/// A missing or empty user id element becomes null. Write stores null as Guid.Empty and
		/// leaves it out, so the two forms round-trip.
		/// </summary>
		public void Read(IXmlReader reader)
		{
			EditedByEmployeeId = reader.ReadInt32Null(nameof(EditedByEmployeeId), EditedByEmployeeId);
			Guid userIdValue = reader.ReadGuid(nameof(EditedByUserId), Guid.Empty);
			EditedByUserId = userIdValue != Guid.Empty ? userIdValue : (Guid?)null;
			EditTime = reader.ReadDateTimeOffset(nameof(EditTime), EditTime);
			Field = reader.ReadString(nameof(Field), Field);
			NewValue = reader.ReadString(nameof(NewValue), NewValue);
			OriginalValue = reader.ReadString(nameof(OriginalValue), OriginalValue);
			Reason = reader.ReadString(nameof(Reason), Reason);
		}

		public void Write(IWriter writer)
		{
			writer.WriteInt32Null(EditedByEmployeeId);
			writer.WriteGuidNull(EditedByUserId);
			writer.WriteDateTimeOffset(EditTime);
			writer.WriteString(Field);
			writer.WriteStringNull(NewValue);
			writer.WriteStringNull(OriginalValue);
			writer.WriteStringNull(Reason);
		}

		/// <summary>
		/// Guid.Empty is the default and is skipped. Because of this, a Login edit whose id is
		/// Guid.Empty reads back as null.
		/// </summary>
		public void Write(IXmlWriter writer)
		{
			writer.WriteInt32Null(nameof(EditedByEmployeeId), EditedByEmployeeId);
			writer.WriteGuid(nameof(EditedByUserId), EditedByUserId ?? Guid.Empty, Guid.Empty);
			writer.WriteDateTimeOffset(nameof(EditTime), EditTime);
			writer.WriteString(nameof(Field), Field);
			writer.WriteString(nameof(NewValue), NewValue);
			writer.WriteString(nameof(OriginalValue), OriginalValue);
			writer.WriteString(nameof(Reason), Reason);
		}
	}
}
