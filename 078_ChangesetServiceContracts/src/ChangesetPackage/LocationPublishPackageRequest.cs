/*
 * Models the publish request sent to a location. It carries the common context fields itself and
 * writes them in the same order as CommonContext, with a type code byte in front. CreateResponse
 * builds a LocationResponseBase that holds this request as its context, so the reply keeps the
 * correlation id and the other context values.
 */
using Syrator.Messaging;
using System;
using System.Runtime.Serialization;

namespace ChangesetService.Contracts.ChangesetPackage
{
	[Serializable]
	[DataContract]
	public class LocationPublishPackageRequest : ILocationPublishPackageRequest
	{
		public LocationPublishPackageRequest()
		{
			// Read restores the type code from the first byte of the stream, so the value set here
			// is replaced by whatever was written.
			TypeCode = 12;
			Operation = RequestTypes.Publish;
		}

		/// <summary>
		/// The response holds this request object itself as its context, and its Status map stays
		/// null until a caller sets it.
		/// </summary>
		public ILocationResponseCommon CreateResponse()
		{
			return new LocationResponseBase(this);
		}

		[DataMember] public byte TypeCode { get; set; }

		#region From CommonContext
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
		public DateTime? ContextPackageSearchLimitedToDate { get; set; }

		[DataMember]
		public Guid? ContextPackageSearchLimitedToPackageId { get; set; }

		[DataMember]
		public PackageQueryScope ContextQueryScope { get; set; }
		#endregion

		/// <summary>
		/// Reads the type code first, then the context fields in the CommonContext order; it must
		/// stay in step with Write below.
		/// </summary>
		public void Read(Syrator.Foundation.IReader reader)
		{
			TypeCode = reader.ReadByte();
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
		/// The type code byte comes first, so a reader can expect that byte ahead of the context
		/// fields.
		/// </summary>
		public void Write(Syrator.Foundation.IWriter writer)
		{
			writer.WriteByte(TypeCode);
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
