/*
 * Adds a sales type to the base criteria, defaulting to Net. It is carried as an Int16 in the
 * binary form and as a named enum element in XML, each placed after the base fields.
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
	/// The Hourly Sales And Labor
	/// </summary>
	[Serializable]
	public class HourlySalesAndLaborCriteria : ReportCriteriaBase
	{
		public Pos.SalesType SalesType { get; set; }
	
		public HourlySalesAndLaborCriteria()
		{
			this.SalesType = Pos.SalesType.Net;
		}
	
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			
			// The value must fit 16 bits, because Write narrows it to an Int16.
			this.SalesType = (Pos.SalesType)reader.ReadInt16();
		}
	
		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			
			writer.WriteInt16((Int16)this.SalesType);
		}
	
		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			
			// Passing the current value as the fallback keeps Net when the SalesType element is
			// missing.
			this.SalesType = reader.ReadEnum<Pos.SalesType>("SalesType", this.SalesType);
		}
	
		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			
			writer.WriteEnum<Pos.SalesType>("SalesType", this.SalesType);
		}
	}
}
