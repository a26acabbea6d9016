/*
 * Adds an optional account number to the base criteria. It is written after the base fields with
 * the null-aware string pair, so a null number reads back as null.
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
	/// The House Account Detail
	/// </summary>
    [XmlSerializeIgnore]
	[Serializable]
	public class HouseAccountDetailCriteria : ReportCriteriaBase
	{
		[SerializeNull]
		public String AccountNumber { get; set; }
	
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			
			this.AccountNumber = reader.ReadStringNull();
		}
	
		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			
			writer.WriteStringNull(this.AccountNumber);
		}
	}
}
