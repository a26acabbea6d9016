/*
 * Records an employee clocking in: the employee who was clocked in, the shift id and number, the
 * employee job and its job id, a self-banking flag and an optional Job. The same fields go through
 * two formats, a positional binary stream through IReader and IWriter and named elements through
 * IXmlReader and IXmlWriter. The binary Read must take fields in exactly the order the binary
 * Write emits them, or every later field is misread.
 */
using System;
using Syrator;
using Syrator.Foundation;

namespace Pos.State.Events
{
	public class ClockInEvent : EventBase
	{
		/// <summary>
		/// the id of the employee who was clocked in.  Needed for name lookups for report renderers
		/// </summary>
		public int RequestedEmployeeId { get; set; }
		public Guid ShiftId { get; set; }
		public byte ShiftNumber { get; set; }
		public EmployeeJob EmployeeJob { get; set; }
		public bool SelfBankingJob { get; set; }
		public int JobId { get; set; }
		/// <summary>
		/// Neither constructor sets Job, so it stays null unless assigned, and the binary writer
		/// stores it through WriteObjectNull.
		/// </summary>
		public Job Job { get; set; }


		public ClockInEvent()
			: base( Event.ClockedIn, true )
		{
		}
      /// <summary>
      /// Clock In Event
      /// </summary>
      /// <param name="requestedEmployeeId">Requested EmployeeID</param>
      /// <param name="shiftId">ShiftId</param>
      /// <param name="shiftNumber">User Shift Number</param>
      /// <param name="employeeJob">Employee Job</param>
      /// <param name="selfBankingJob">If True employee MUST have VerbalClockOut Permission</param>
      public ClockInEvent( int requestedEmployeeId,
                           Guid shiftId,
                           byte shiftNumber,
                           EmployeeJob employeeJob,
                           bool selfBankingJob )
			: this()
		{
			RequestedEmployeeId = requestedEmployeeId;
			ShiftId = shiftId;
			ShiftNumber = shiftNumber;
			EmployeeJob = employeeJob;
         // JobId is copied out of the employee job, so a job with JobId 7 stores 7 here; the
         // employeeJob argument must not be null because its JobId is read.
         JobId = employeeJob.JobId;
			SelfBankingJob = selfBankingJob;
      }

		/// <summary>
		/// Read
		/// </summary>
		/// <param name="reader">Reader</param>
		protected override void Read( IReader reader )
		{
			// Base fields come first in the stream, so this call must come before the event's own
			// reads.
			base.Read( reader );

			RequestedEmployeeId = reader.ReadInt32();
			ShiftId = reader.ReadGuid();
			ShiftNumber = reader.ReadByte();
			EmployeeJob = reader.ReadObjectNull<EmployeeJob>();
			SelfBankingJob = reader.ReadBoolean();
			// Job is read before JobId, mirroring the binary Write; swapping either side would
			// misalign the fields.
			Job = reader.ReadObjectNull<Job>();
			JobId = reader.ReadInt32();
		}

		/// <summary>
		/// Write
		/// </summary>
		/// <param name="writer">Writer</param>
		protected override void Write( IWriter writer )
		{
			base.Write( writer );

			writer.WriteInt32( RequestedEmployeeId );
			writer.WriteGuid( ShiftId );
			writer.WriteByte( ShiftNumber );
			writer.WriteObjectNull( EmployeeJob );
			writer.WriteBoolean( SelfBankingJob );
			writer.WriteObjectNull( Job );
			writer.WriteInt32( JobId );
		}

		/// <summary>
		/// Read
		/// </summary>
		/// <param name="reader">Reader</param>
		protected override void Read( IXmlReader reader )
		{
			base.Read( reader );

			RequestedEmployeeId = reader.ReadInt32( "RequestedEmployeeId", RequestedEmployeeId );
			// A stored value of 0, which is also the fresh instance's value passed as the default,
			// falls back to the base EmployeeId; for example 0 with EmployeeId 12 gives 12.
			if( RequestedEmployeeId == 0 )
			{
				RequestedEmployeeId = EmployeeId;
			}
			ShiftId = reader.ReadGuid( "ShiftId", ShiftId );
			ShiftNumber = reader.ReadByte( "ShiftNumber", ShiftNumber );
			EmployeeJob = reader.ReadObject<EmployeeJob>( "EmployeeJob", EmployeeJob);
			SelfBankingJob = reader.ReadBoolean( "SelfBankingJob", SelfBankingJob );
			JobId = reader.ReadInt32( "JobId", JobId );
			Job = reader.ReadObject<Job>( "Job", Job );
		}

		/// <summary>
		/// Write
		/// </summary>
		/// <param name="writer">Writer</param>
		protected override void Write( IXmlWriter writer )
		{
			base.Write( writer );

			writer.WriteInt32( "RequestedEmployeeId", RequestedEmployeeId );
			writer.WriteGuid( "ShiftId", ShiftId );
			writer.WriteByte( "ShiftNumber", ShiftNumber );
			writer.WriteObject( "EmployeeJob", EmployeeJob );
			writer.WriteBoolean( "SelfBankingJob", SelfBankingJob );
			writer.WriteObject( "Job", Job );
			writer.WriteInt32( "JobId", JobId );
		}
	}
}
