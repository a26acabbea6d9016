/*
 * Adds a list of section ids to the base criteria, stored as one object written after the base
 * fields and read back in the same place. The constructor starts it as an empty IdList.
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
	/// The Credit Card Detail
	/// </summary>
	[Serializable]
	public class CreditCardDetailCriteria : ReportCriteriaBase
	{
		public IdList SectionIds { get; set; }
	
		public CreditCardDetailCriteria()
		{
			this.SectionIds = new IdList();
		}
	
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			
			this.SectionIds = reader.ReadObject<IdList>();
		}
	
		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			
			writer.WriteObject(this.SectionIds);
		}
	}
}
