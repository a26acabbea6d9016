/*
 * Data contract for one employee shift with its breaks. The business dates carry no offset, while
 * the start, end and modified times do.
 */
using System;
using System.Collections.Generic;

namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// A shift of an employee.
	/// </summary>
	public class Shift
	{
		public DateTime BusinessDate { get; set; }
		public List<Break> Breaks { get; set; }
		public DateTime? ClockOutBusinessDate { get; set; }
		public decimal DeclaredTips { get; set; }
		public DateTimeOffset? EndTime { get; set; }
		public Guid Id { get; set; }
		public int JobId { get; set; }
		public DateTimeOffset ModifiedTime { get; set; }
		/// <summary>
		/// Number is a byte, so it holds 0 to 255.
		/// </summary>
		public byte Number { get; set; }
		public Guid? PayPeriodId { get; set; }
		public decimal PayRate { get; set; }
		public DateTimeOffset StartTime { get; set; }
	}
}
