/*
 * Holds an employee productivity report as a list of rows, one per employee and item group, and
 * moves it through the binary IReader/IWriter format. The report writes its base fields and then
 * hands the list to WriteObject. The list writes a count and then each row. Each row writes its
 * eleven fields in a fixed order. Reading walks the same path in the same order, so any field
 * added to a row must go into Read and Write at the same position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Syrator.Foundation;

namespace Pos.Reports
{
	[XmlSerializeIgnore]
	public class EmployeeProductivityData : ReportData
	{
		/// <summary>
		/// Read replaces this property with a newly read list, so references held to the previous
		/// list do not see the loaded rows.
		/// </summary>
		public EmployeeProductivityDetails Details { get; set; }

		public EmployeeProductivityData()
		{
			this.Details = new EmployeeProductivityDetails();
		}

		public EmployeeProductivityData(EmployeeProductivityDetails details)
		{
			this.Details = details;
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			this.Details = reader.ReadObject<EmployeeProductivityDetails>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteObject(this.Details);
		}
	}

	[XmlSerializeIgnore]
	public class EmployeeProductivityDetail : ISerialize
	{
		public decimal CheckAverage { get; set; }
		public decimal GuestCount { get; set; }
		public decimal EligibleItemSales { get; set; }
		public decimal EligibleItemsPercent { get; set; }
		public int EligibleItemsSold { get; set; }
		public int EmployeeId { get; set; }
		public string EmployeeName { get; set; }
		public string ItemGroup { get; set; }
		public int ItemGroupId { get; set; }
		public int OrderCount { get; set; }
		public decimal TotalSales { get; set; }

		/// <summary>
		/// Must mirror Write field for field: values are taken by position with no names, so
		/// swapping two decimal reads would silently swap their values.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			this.CheckAverage = reader.ReadDecimal();
			this.GuestCount = reader.ReadDecimal();
			this.EligibleItemSales = reader.ReadDecimal();
			this.EligibleItemsPercent = reader.ReadDecimal();
			this.EligibleItemsSold = reader.ReadInt32();
			this.EmployeeId = reader.ReadInt32();
			this.EmployeeName = reader.ReadString();
			this.ItemGroup = reader.ReadString();
			this.ItemGroupId = reader.ReadInt32();
			this.OrderCount = reader.ReadInt32();
			this.TotalSales = reader.ReadDecimal();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteDecimal(this.CheckAverage);
			writer.WriteDecimal(this.GuestCount);
			writer.WriteDecimal(this.EligibleItemSales);
			writer.WriteDecimal(this.EligibleItemsPercent);
			writer.WriteInt32(this.EligibleItemsSold);
			writer.WriteInt32(this.EmployeeId);
			writer.WriteString(this.EmployeeName);
			writer.WriteString(this.ItemGroup);
			writer.WriteInt32(this.ItemGroupId);
			writer.WriteInt32(this.OrderCount);
			writer.WriteDecimal(this.TotalSales);
		}
	}

	[XmlSerializeIgnore]
	public sealed class EmployeeProductivityDetails : List<EmployeeProductivityDetail>, ISerialize
	{
		void ISerialize.Read(IReader reader)
		{
			// This is the count prefix written by Write. It presizes Capacity before any row is
			// read, and a count of 0 leaves the list empty.
			int count = reader.ReadInt32();
			this.Capacity = count;
			for (int i = 0; i < count; i++)
			{
				var detail = reader.ReadObject<EmployeeProductivityDetail>();
				this.Add(detail);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(this.Count);
			foreach (EmployeeProductivityDetail detail in this)
			{
				writer.WriteObject(detail);
			}
		}
	}
}
