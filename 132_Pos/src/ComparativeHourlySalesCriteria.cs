/*
 * Carries the extra filters for a comparative hourly sales report on top of the base criteria: a
 * second date range, two weekday lists, a set of locations to compare and a sales type. Write
 * appends these fields after the base fields, and Read takes them back in exactly the same order,
 * so the two methods must always be changed together. Each weekday list is stored as an Int32
 * count followed by one Int32 per day, and the sales type is stored as an Int16.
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
	/// The Comparitive Hourly Sales
	/// </summary>
    [XmlSerializeIgnore]
	[Serializable]
	public class ComparativeHourlySalesCriteria : ReportCriteriaBase
	{
		public Syrator.Foundation.DateRange DatesToCompare { get; set; }

		[SerializeNull]
		public List<System.DayOfWeek> Days { get; set; }

		[SerializeNull]
		public List<System.DayOfWeek> DaysToCompare { get; set; }

		public GuidList LocationIdsToCompare { get; set; }

		public Pos.SalesType SalesType { get; set; }
	
		public ComparativeHourlySalesCriteria()
		{
			this.LocationIdsToCompare = new GuidList();
			// Net is the sales type until Read or a caller replaces it.
			this.SalesType = Pos.SalesType.Net;
			this.Days = new List<System.DayOfWeek>();
			this.DaysToCompare = new List<System.DayOfWeek>();
		}
	
		protected override void Read(IReader reader)
		{
			// The base fields come first in the stream, so this call must run before any field of
			// this class is read.
			base.Read(reader);
			
			this.DatesToCompare = reader.ReadObject<Syrator.Foundation.DateRange>();
			// The count sizes the list before the days are read. For example, a stream holding 2,
			// 1, 5 gives Monday and Friday.
			Int32 numDays = reader.ReadInt32();
			this.Days = new List<System.DayOfWeek>(numDays);
			for (Int32 i = 0; i < numDays; i++)
			{
				System.DayOfWeek item = (System.DayOfWeek)reader.ReadInt32();
				this.Days.Add(item);
			}
			
			Int32 numDaysToCompare = reader.ReadInt32();
			this.DaysToCompare = new List<System.DayOfWeek>(numDaysToCompare);
			for (Int32 i = 0; i < numDaysToCompare; i++)
			{
				System.DayOfWeek item = (System.DayOfWeek)reader.ReadInt32();
				this.DaysToCompare.Add(item);
			}
			
			this.LocationIdsToCompare = reader.ReadObject<GuidList>();
			// The sales type travels as an Int16, so its values must fit that range to survive a
			// round trip.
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
