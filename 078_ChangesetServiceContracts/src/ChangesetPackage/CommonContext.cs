/*
 * Holds the shared request context and serializes it field by field through the reader and writer
 * interfaces. The context covers the timestamp, correlation id, operation, group and location,
 * retry flag, query scope and package search limits. The stream carries no field names, so Read
 * must take the fields in exactly the order Write puts them.
 */
using Syrator.Foundation;
using System;
using System.Runtime.Serialization;

namespace ChangesetService.Contracts.ChangesetPackage
{
	[Serializable]
	[DataContract]
	public class CommonContext : ICommonContext, ISerialize
	{
		public CommonContext() { }

		[DataMember]
		public DateTime Timestamp { get; set; }

		[DataMember]
		public string CorrelationId { get; set; }

		[DataMember]
		public RequestTypes Operation { get; set; }

		[DataMember]
		public Guid ContextGroupId { get; set; }

		[DataMember]
		public Guid ContextLocationId { get; set; }

		[DataMember]
		public bool ContextIsRetry { get; set; }

		[DataMember]
		public PackageQueryScope ContextQueryScope { get; set; }

		[DataMember]
		public DateTime? ContextPackageSearchLimitedToDate { get; set; }

		[DataMember]
		public Guid? ContextPackageSearchLimitedToPackageId { get; set; }

		/// <summary>
		/// Enums travel as single bytes, so Operation and ContextQueryScope values must fit in a
		/// byte; the two nullable fields use the null-aware reader calls.
		/// </summary>
		public void Read(IReader reader)
		{
			Timestamp = reader.ReadDateTime();
			CorrelationId = reader.ReadString();
			Operation = (RequestTypes)reader.ReadByte();
			ContextGroupId = reader.ReadGuid();
			ContextLocationId = reader.ReadGuid();
			ContextIsRetry = reader.ReadBoolean();
			ContextQueryScope = (PackageQueryScope)reader.ReadByte();
			ContextPackageSearchLimitedToDate = reader.ReadDateTimeNull();
			ContextPackageSearchLimitedToPackageId = reader.ReadGuidNull();
		}

		/// <summary>
		/// Any change to this order must also be made in Read, and it affects LocationResponseBase,
		/// which writes and reads its context through this class.
		/// </summary>
		public void Write(IWriter writer)
		{
			writer.WriteDateTime(Timestamp);
			writer.WriteString(CorrelationId);
			writer.WriteByte((byte)Operation);
			writer.WriteGuid(ContextGroupId);
			writer.WriteGuid(ContextLocationId);
			writer.WriteBoolean(ContextIsRetry);
			writer.WriteByte((byte)ContextQueryScope);
			writer.WriteDateTimeNull(ContextPackageSearchLimitedToDate);
			writer.WriteGuidNull(ContextPackageSearchLimitedToPackageId);
		}
	}
}
