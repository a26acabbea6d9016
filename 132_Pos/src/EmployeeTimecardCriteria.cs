/*
 * Extends the base criteria for a timecard report with optional employee and job id lists and a
 * previous-pay-period flag. It has both a binary form and an XML form. In the binary form, each
 * list is written after the base fields as a presence flag, then a count, then the ids. This lets
 * a reader tell a missing list apart from an empty one.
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
	/// The Labor Summary By Employee
	/// </summary>
	[Serializable]
	public class EmployeeTimecardCriteria : ReportCriteriaBase
	{
		[SerializeNull]
		public List<Int32> EmployeeIds { get; set; }

		[SerializeNull]
		public List<Int32> JobIds { get; set; }

		public Boolean PreviousPayPeriod { get; set; }
	
		public EmployeeTimecardCriteria()
		{
			this.EmployeeIds = new List<Int32>();
			this.JobIds = new List<Int32>();
		}
	
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			
			// The leading boolean keeps null and empty distinct. A null list writes only false,
			// while an empty list writes true and then a count of 0.
			Boolean hasEmployeeIds = reader.ReadBoolean();
			if (hasEmployeeIds)
			{
				Int32 numEmployeeIds = reader.ReadInt32();
				this.EmployeeIds = new List<Int32>(numEmployeeIds);
				for (Int32 i = 0; i < numEmployeeIds; i++)
				{
					Int32 item = reader.ReadInt32();
					this.EmployeeIds.Add(item);
				}
			}
			else
			{
				this.EmployeeIds = null;
			}
			
			// JobIds uses the same flag, count and items layout. For example, JobIds holding just
			// 7 is written as true, 1, 7.
			Boolean hasJobIds = reader.ReadBoolean();
			if (hasJobIds)
			{
				Int32 numJobIds = reader.ReadInt32();
				this.JobIds = new List<Int32>(numJobIds);
				for (Int32 i = 0; i < numJobIds; i++)
				{
					Int32 item = reader.ReadInt32();
					this.JobIds.Add(item);
				}
			}
			else
			{
				this.JobIds = null;
			}
			
			// The pay-period flag is the last field of the binary form, after both lists.
			this.PreviousPayPeriod = reader.ReadBoolean();
		}
	
		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			
			if (this.EmployeeIds == null)
			{
				writer.WriteBoolean(false);
			}
			else
			{
				writer.WriteBoolean(true);
				writer.WriteInt32(this.EmployeeIds.Count);
				foreach (Int32 item in this.EmployeeIds)
				{
					writer.WriteInt32(item);
				}
			}
			
			if (this.JobIds == null)
			{
				writer.WriteBoolean(false);
			}
			else
			{
				writer.WriteBoolean(true);
				writer.WriteInt32(this.JobIds.Count);
				foreach (Int32 item in this.JobIds)
				{
					writer.WriteInt32(item);
				}
			}
			
			writer.WriteBoolean(this.PreviousPayPeriod);
		}
	
		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			
			// Each XML read passes the current value as its fallback. So an absent element keeps
			// the constructor's empty list, or whatever value was there before.
			this.EmployeeIds = reader.ReadInt32List<List<Int32>>("EmployeeIds", "EmployeeId", this.EmployeeIds);
			this.JobIds = reader.ReadInt32List<List<Int32>>("JobIds", "JobId", this.JobIds);
			this.PreviousPayPeriod = reader.ReadBoolean("PreviousPayPeriod", this.PreviousPayPeriod);
		}
	
		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			
			writer.WriteInt32List("EmployeeIds", "EmployeeId", this.EmployeeIds);
			writer.WriteInt32List("JobIds", "JobId", this.JobIds);
			writer.WriteBoolean("PreviousPayPeriod", this.PreviousPayPeriod);
		}
	}
}
