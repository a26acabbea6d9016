/*
 * Holds one shift assignment (employee id, job id, start and end time) and serializes it to a
 * binary stream and to XML.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	public class ScheduledShift : ISerialize, IXmlSerialize
	{
		public int EmployeeId { get; set; }

		public int JobId { get; set; }

		public DateTime StartTime { get; set; }

		public DateTime EndTime { get; set; }

		#region ISerialize Members

		/// <summary>
		/// Fields are read in the order Write emits them: EmployeeId, JobId, StartTime, EndTime.
		/// Changing one side without the other misaligns the stream.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			EmployeeId = reader.ReadInt32();
			JobId = reader.ReadInt32();
			StartTime = reader.ReadDateTime();
			EndTime = reader.ReadDateTime();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(EmployeeId);
			writer.WriteInt32(JobId);
			writer.WriteDateTime(StartTime);
			writer.WriteDateTime(EndTime);
		}

		#endregion

		#region IXmlSerialize Members

		void IXmlSerialize.Read(IXmlReader reader)
		{
			// Each XML read passes the property's current value as the default, so a missing
			// element leaves that property unchanged.
			EmployeeId = reader.ReadInt32("EmployeeId", EmployeeId);
			JobId = reader.ReadInt32("JobId", JobId);
			StartTime = reader.ReadDateTime("StartTime", StartTime);
			EndTime = reader.ReadDateTime("EndTime", EndTime);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteInt32("EmployeeId", EmployeeId);
			writer.WriteInt32("JobId", JobId);
			writer.WriteDateTime("StartTime", StartTime);
			writer.WriteDateTime("EndTime", EndTime);
		}

		#endregion
	}
}
