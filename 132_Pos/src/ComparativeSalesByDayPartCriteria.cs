/*
 * Adds the filters for a comparative sales by day part report to the base criteria: a comparison
 * date range, two weekday lists, locations to compare and a sales type. Binary Write puts them
 * after the base fields, with each weekday list as a count and then one Int32 per day, and the
 * sales type as an Int16. Read pulls them back in the same sequence.
 */
using System;
using System.Collections.Generic;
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
	/// The Comparitive Sales By Day Part
	/// </summary>
    [XmlSerializeIgnore]
	[Serializable]
	public class ComparativeSalesByDayPartCriteria : ReportCriteriaBase
	{
		public Syrator.Foundation.DateRange DatesToCompare { get; set; }

		[SerializeNull]
		public List<System.DayOfWeek> Days { get; set; }

		[SerializeNull]
		public List<System.DayOfWeek> DaysToCompare { get; set; }

		public GuidList LocationIdsToCompare { get; set; }

		public Pos.SalesType SalesType { get; set; }
	
		public ComparativeSalesByDayPartCriteria()
		{
			// Every reference property is filled here, so a freshly built instance can be written
			// without first setting the lists or the range.
			this.DatesToCompare = new Syrator.Foundation.DateRange();
			this.LocationIdsToCompare = new GuidList();
			this.Days = new List<System.DayOfWeek>();
			this.DaysToCompare = new List<System.DayOfWeek>();
			this.SalesType = Pos.SalesType.Net;
		}
	
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			
			this.DatesToCompare = reader.ReadObject<Syrator.Foundation.DateRange>();
			Int32 numDays = reader.ReadInt32();
			this.Days = new List<System.DayOfWeek>(numDays);
			for (Int32 i = 0; i < numDays; i++)
			{
				System.DayOfWeek item = (System.DayOfWeek)reader.ReadInt32();
				this.Days.Add(item);
			}
			
			// The second list has its own count. A 0 here leaves DaysToCompare empty.
			Int32 numDaysToCompare = reader.ReadInt32();
			this.DaysToCompare = new List<System.DayOfWeek>(numDaysToCompare);
			for (Int32 i = 0; i < numDaysToCompare; i++)
			{
				System.DayOfWeek item = (System.DayOfWeek)reader.ReadInt32();
				this.DaysToCompare.Add(item);
			}
			
			this.LocationIdsToCompare = reader.ReadObject<GuidList>();
			// An Int16 holds the sales type, so the enum values must fit 16 bits to read back
			// correctly.
			this.SalesType = (Pos.SalesType)reader.ReadInt16();
		}
	
		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			
			writer.WriteObject(this.DatesToCompare);
			writer.WriteInt32(this.Days.Count);
			foreach (System.DayOfWeek item in this.Days)
			{
				writer.WriteInt32((Int32)item);
			}
			
			writer.WriteInt32(DaysToCompare.Count);
			foreach (System.DayOfWeek item in this.DaysToCompare)
			{
				writer.WriteInt32((Int32)item);
			}
			
			writer.WriteObject(this.LocationIdsToCompare);
			writer.WriteInt16((Int16)this.SalesType);
		}
	}
}
