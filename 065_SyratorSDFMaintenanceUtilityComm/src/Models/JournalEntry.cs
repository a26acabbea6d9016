/*
 * Journal record exchanged through data contract serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Syrator.SDFMaintenanceUtility.Common.Models
{
	/// <summary>
	/// Only members marked DataMember are serialized, so BusinessDate and Id are left out.
	/// </summary>
	[DataContract]
	public class JournalEntry
	{
		public DateTime BusinessDate { get; set; }
		[DataMember]
		public string Data { get; set; }
		public int Id { get; set; }
		[DataMember]
		public int Sequence { get; set; }
		[DataMember]
		public int Source { get; set; }
		[DataMember]
		public int SourceSequence { get; set; }
		[DataMember]
		public byte Status { get; set; }
	}
}
