/*
 * Records an employee clocking out of a job: who clocked out, declared tips, whether the clock-out
 * was automatic, the job id and shift number, a list of clocked-in terminal ids, and the Job held
 * in EmployeeInformation. Of EmployeeInformation only its Job is written or read here. The binary
 * and XML paths carry the same fields, and the binary Read must take them in the order the binary
 * Write emits them.
 */
using System.Collections.Generic;
using System.Linq;
using Syrator;
using Syrator.Foundation;
using Pos.State.EventArguments;

namespace Pos.State.Events
{
	public class ClockOutEvent : EventBase, IEmployeeInformationEvent
	{
		public List<int> ClockedInTerminalIds { get; set; }

		public int ClockOutEmployeeId { get; set; }

		public decimal DeclaredTips { get; set; }

		public bool IsAutoClockOut { get; set; }
		/// <summary>
		/// Getter-only, so only constructors can replace it; the initializer gives a
		/// default-constructed event a non-null object whose Job the readers fill in.
		/// </summary>
		public IEmployeeInformation EmployeeInformation { get; } = new EmployeeInformation();

		/// <summary>
		/// The job that is being clocked out
		/// </summary>
		public int JobId { get; set; }

		public byte ShiftNumber { get; set; }

		/// <summary>
		/// The constructor
		/// </summary>
		public ClockOutEvent()
			: base( Event.ClockedOut, true )
		{
			// Starting with an empty list lets Write take Count and enumerate even when no ids
			// were supplied.
			ClockedInTerminalIds = new List<int>();
		}

		public ClockOutEvent( int clockOutEmployeeId, EmployeeInformation employeeInformation,
							int jobId, byte shiftNumber, decimal declaredTips, bool isAutoClockOut = false )
			: this()
		{
			ClockedInTerminalIds = new List<int>();
			ClockOutEmployeeId = clockOutEmployeeId;
			DeclaredTips = declaredTips;
			IsAutoClockOut = isAutoClockOut;
			JobId = jobId;
			ShiftNumber = shiftNumber;
			EmployeeInformation = employeeInformation;
		}

		public ClockOutEvent( int clockOutEmployeeId,
							  IEmployeeInformation employeeInformation,
							  int jobId, byte shiftNumber, decimal declaredTips, IEnumerable<int> clockedInTerminalIds, bool isAutoClockOut = false )
			: this()
		{
			// ToList copies the sequence into a new list, so later changes to the caller's
			// collection do not show up here.
			ClockedInTerminalIds = clockedInTerminalIds.ToList();
			ClockOutEmployeeId = clockOutEmployeeId;
			DeclaredTips = declaredTips;
			IsAutoClockOut = isAutoClockOut;
			JobId = jobId;
			ShiftNumber = shiftNumber;
			EmployeeInformation = employeeInformation;
		}

		/// <summary>
		/// Read from a reader
		/// </summary>
		/// <param name="reader">Reader</param>
		protected override void Read( IReader reader )
		{
			base.Read( reader );

         // The binary layout is a count followed by that many Int32 ids; for example ids 3 and 5
         // are stored as 2, 3, 5, and the list is pre-sized to the count.
         var clockedInEmployeeIdsCount = reader.ReadInt32();

			ClockedInTerminalIds = new List<int>( clockedInEmployeeIdsCount );
         for ( var i = 0; i < clockedInEmployeeIdsCount; i++ )
         {
            var clockedInEmployeeId = reader.ReadInt32();
				ClockedInTerminalIds.Add( clockedInEmployeeId );
         }

			ClockOutEmployeeId = reader.ReadInt32();
			DeclaredTips = reader.ReadDecimal();
			IsAutoClockOut = reader.ReadBoolean();
			JobId = reader.ReadInt32();
			ShiftNumber = reader.ReadByte();
			EmployeeInformation.Job = reader.ReadObjectNull<Job>();
		}

		/// <summary>
		/// Write to a writer
		/// </summary>
		/// <param name="writer">Writer</param>
		protected override void Write( IWriter writer )
		{
			base.Write( writer );

         writer.WriteInt32( ClockedInTerminalIds.Count );
			foreach ( var id in ClockedInTerminalIds )
         {
				writer.WriteInt32( id );
			}

			writer.WriteInt32( ClockOutEmployeeId );
			writer.WriteDecimal( DeclaredTips );
			writer.WriteBoolean( IsAutoClockOut );
			writer.WriteInt32( JobId );
			writer.WriteByte( ShiftNumber );
			// Job is written nullable, so an EmployeeInformation with no job round-trips as null.
			writer.WriteObjectNull( EmployeeInformation.Job );
		}

		/// <summary>
		/// Read from a reader
		/// </summary>
		/// <param name="reader">Reader</param>
		protected override void Read( IXmlReader reader )
		{
			base.Read( reader );

			// Each XML read passes the property's current value as the default argument; on a
			// freshly constructed event that is an empty terminal list, zeros and false.
			ClockedInTerminalIds = reader.ReadInt32List( "ClockedInTerminalIds", "ClockedInTerminalId", ClockedInTerminalIds );
			ClockOutEmployeeId = reader.ReadInt32( "ClockOutEmployeeId", ClockOutEmployeeId );
			DeclaredTips = reader.ReadDecimal( "DeclaredTips", DeclaredTips );
			IsAutoClockOut = reader.ReadBoolean( "IsAutoClockOut", IsAutoClockOut );
			JobId = reader.ReadInt32( "JobId", JobId );
			ShiftNumber = reader.ReadByte( "ShiftNumber", ShiftNumber );
			EmployeeInformation.Job = reader.ReadObject("Job", EmployeeInformation.Job);
		}

		/// <summary>
		/// Write to a writer
		/// </summary>
		/// <param name="writer">Writer</param>
		protected override void Write( IXmlWriter writer )
		{
			base.Write( writer );

         writer.WriteInt32List( "ClockedInTerminalIds", "ClockedInTerminalId", ClockedInTerminalIds );
			writer.WriteInt32( "ClockOutEmployeeId", ClockOutEmployeeId );
			writer.WriteDecimal( "DeclaredTips", DeclaredTips );
			writer.WriteBoolean( "IsAutoClockOut", IsAutoClockOut );
         writer.WriteInt32( "JobId", JobId );
         writer.WriteByte( "ShiftNumber", ShiftNumber );
         writer.WriteObject("Job", EmployeeInformation.Job);
		}
	}
}
