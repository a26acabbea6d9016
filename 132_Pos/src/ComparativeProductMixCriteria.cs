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
	/// The Comparitive Product Mix
	/// </summary>
    [XmlSerializeIgnore]
	[Serializable]
	public class ComparativeProductMixCriteria : ReportCriteriaBase
	{
		public Syrator.Foundation.DateRange DatesToCompare { get; set; }

		public List<System.DayOfWeek> Days { get; set; }

		public List<System.DayOfWeek> DaysToCompare { get; set; }

		public Boolean ExcludeZeroPriceItems { get; set; }

		public List<Int32> GroupIds { get; set; }

		public GuidList LocationIdsToCompare { get; set; }

		public Pos.ReportGroupByType ReportGroupByType { get; set; }

		public Pos.SalesType SalesType { get; set; }
	
		public ComparativeProductMixCriteria()
		{
			this.LocationIdsToCompare = new GuidList();
			this.DatesToCompare = new Syrator.Foundation.DateRange();
			this.Days = new List<System.DayOfWeek>();
			this.DaysToCompare = new List<System.DayOfWeek>();
			this.GroupIds = new List<Int32>();
			this.SalesType = Pos.SalesType.Net;
		}
	
		protected override void Read(IReader reader)
		{
			// The base fields sit at the front of the stream, so this call has to come before the
			// reads below.
			base.Read(reader);
			
			this.DatesToCompare = reader.ReadObject<Syrator.Foundation.DateRange>();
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
			
			this.ExcludeZeroPriceItems = reader.ReadBoolean();
			// GroupIds uses the same layout as the day lists, a count followed by the items. A
			// count of 0 gives an empty list, not null.
			Int32 numGroupIds = reader.ReadInt32();
			this.GroupIds = new List<Int32>(numGroupIds);
			for (Int32 i = 0; i < numGroupIds; i++)
			{
				Int32 item = reader.ReadInt32();
				this.GroupIds.Add(item);
			}
			
			this.LocationIdsToCompare = reader.ReadObject<GuidList>();
			// The grouping type is narrowed to a single byte, so only values from 0 to 255 come
			// back unchanged.
			this.ReportGroupByType = (Pos.ReportGroupByType)reader.ReadByte();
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
			
			writer.WriteBoolean(this.ExcludeZeroPriceItems);
			writer.WriteInt32(this.GroupIds.Count);
			foreach (Int32 item in this.GroupIds)
			{
				writer.WriteInt32(item);
			}
			
			writer.WriteObject(this.LocationIdsToCompare);
			writer.WriteByte((Byte)this.ReportGroupByType);
			// The write order here must match the read order in Read. Swapping any two of these
			// calls would misread every field that follows.
			writer.WriteInt16((Int16)this.SalesType);
		}
	}
}
