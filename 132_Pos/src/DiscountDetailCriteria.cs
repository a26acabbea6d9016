/*
 * Adds an optional list of discount ids to the base criteria in both a binary form and an XML
 * form. The binary form uses the null-aware object read and write pair, so the list travels even
 * when it is null. The XML form writes a DiscountIds element with one DiscountId entry per id.
 */
using System;
using SqlParameter = System.Data.SqlClient.SqlParameter;
using SqlParameterCollection = System.Data.SqlClient.SqlParameterCollection;
using StringBuilder = System.Text.StringBuilder;
using Syrator;
using Syrator.Data;
using Syrator.Foundation;

namespace Pos
{
	// Note: Generated code. 

	/// <summary>
	/// The Discount Detail
	/// </summary>
	[Serializable]
	public class DiscountDetailCriteria : ReportCriteriaBase
	{
		[SerializeNull]
		public IdList DiscountIds { get; set; }
	
		public DiscountDetailCriteria()
		{
			this.DiscountIds = new IdList();
		}
	
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			
			this.DiscountIds = reader.ReadObjectNull<IdList>();
		}
	
		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			
			writer.WriteObjectNull(this.DiscountIds);
		}
	
		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			
			// The current value, an empty list from the constructor, is the fallback used when the
			// DiscountIds element is absent.
			this.DiscountIds = reader.ReadInt32List<IdList>("DiscountIds", "DiscountId", this.DiscountIds);
		}
	
		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			
			writer.WriteInt32List("DiscountIds", "DiscountId", this.DiscountIds);
		}
	}
}
