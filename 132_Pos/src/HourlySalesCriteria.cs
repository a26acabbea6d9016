/*
 * Extends the base criteria with a sales type that starts as Net. The binary form writes it as an
 * Int16 after the base fields, and the XML form writes it as a SalesType enum element.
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
	/// The Hourly Sales
	/// </summary>
	[Serializable]
	public class HourlySalesCriteria : ReportCriteriaBase
	{
		public Pos.SalesType SalesType { get; set; }
	
		public HourlySalesCriteria()
		{
			this.SalesType = Pos.SalesType.Net;
		}
	
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			
			// Because this reads an Int16, any sales type whose value falls outside 16 bits would
			// come back changed.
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
			
			// When no SalesType element is present, the value already held, Net by default, is
			// kept.
			this.SalesType = reader.ReadEnum<Pos.SalesType>("SalesType", this.SalesType);
		}
	
		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			
			writer.WriteEnum<Pos.SalesType>("SalesType", this.SalesType);
		}
	}
}
