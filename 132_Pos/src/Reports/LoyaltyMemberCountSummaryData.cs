/*
 * Carries a flat loyalty membership summary of eleven counts and sales totals, with no nested
 * list. Read and Write handle these values by position after the base report fields, so both
 * methods must list the fields in the same order and with the same types.
 */
using Syrator.Foundation;
using System.Xml.Serialization;

namespace Pos.Reports
{
	[XmlSerializeIgnore]
    public class LoyaltyMemberCountSummaryData : ReportData
    {
		public int ActiveMembers { get; set; }
		public decimal MemberSales { get; set; }
		public int MemberTransactions { get; set; }
		public int MemberVisits { get; set; }
		public int NewMembers { get; set; }
		public decimal NonMemberSales { get; set; }
		public int NonMemberTransactions { get; set; }
		public int RegisteredNewMembers { get; set; }
		public int TotalMembers { get; set; }
		public int TotalRegisteredMembers { get; set; }
		public decimal TotalSales { get; set; }

		/// <summary>
		/// Reads int32 and decimal values in the mix Write emitted them; reading MemberSales as an
		/// int32, for example, would misalign every field after it.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);

			this.ActiveMembers = reader.ReadInt32();
			this.MemberSales = reader.ReadDecimal();
			this.MemberTransactions = reader.ReadInt32();
			this.MemberVisits = reader.ReadInt32();
			this.NewMembers = reader.ReadInt32();
			this.NonMemberSales = reader.ReadDecimal();
			this.NonMemberTransactions = reader.ReadInt32();
			this.RegisteredNewMembers = reader.ReadInt32();
			this.TotalMembers = reader.ReadInt32();
			this.TotalRegisteredMembers = reader.ReadInt32();
			this.TotalSales = reader.ReadDecimal();
		}

		/// <summary>
		/// Base fields go first, matching Read, which calls base.Read before reading its own
		/// fields.
		/// </summary>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteInt32(this.ActiveMembers);
			writer.WriteDecimal(this.MemberSales);
			writer.WriteInt32(this.MemberTransactions);
			writer.WriteInt32(this.MemberVisits);
			writer.WriteInt32(this.NewMembers);
			writer.WriteDecimal(this.NonMemberSales);
			writer.WriteInt32(this.NonMemberTransactions);
			writer.WriteInt32(this.RegisteredNewMembers);
			writer.WriteInt32(this.TotalMembers);
			writer.WriteInt32(this.TotalRegisteredMembers);
			writer.WriteDecimal(this.TotalSales);
		}
	}
}
