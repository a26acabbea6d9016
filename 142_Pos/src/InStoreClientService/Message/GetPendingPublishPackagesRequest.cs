/*
 * Carries the location's business date plus the ICommonContext values (group, retry flag,
 * location, package search limits, query scope, correlation ID, operation and timestamp) as a
 * request. It can be built by copying an existing ICommonContext, from individual JSON constructor
 * arguments, or by Read. Write emits the ten values after the base fields in one fixed order,
 * which Read mirrors.
 */
using ChangesetService.Contracts.ChangesetPackage;
using Syrator.Foundation;
using System;

namespace Pos.InStoreClientService.Message
{
	public class GetPendingPublishPackagesRequest : RequestBase, ICommonContext
    {
		/// <summary>
		/// Gets or sets the current location business date.
		/// </summary>
		public DateTime CurrentLocationBusinessDate { get; private set; }

		/// <summary>
		/// <inheritdoc />
		/// </summary>
		public Guid ContextGroupId { get; set; }

		/// <summary>
		/// <inheritdoc />
		/// </summary>
		public bool ContextIsRetry { get; set; }

		/// <summary>
		/// <inheritdoc />
		/// </summary>
		public Guid ContextLocationId { get; set; }

		/// <summary>
		/// <inheritdoc />
		/// </summary>
		public DateTime? ContextPackageSearchLimitedToDate { get; set; }

		/// <summary>
		/// <inheritdoc />
		/// </summary>
		public Guid? ContextPackageSearchLimitedToPackageId { get; set; }

		/// <summary>
		/// <inheritdoc />
		/// </summary>
		public PackageQueryScope ContextQueryScope { get; set; }

		/// <summary>
		/// <inheritdoc />
		/// </summary>
		public string CorrelationId { get; set; }

		/// <summary>
		/// <inheritdoc />
		/// </summary>
		public RequestTypes Operation { get; set; }

		/// <summary>
		/// <inheritdoc />
		/// </summary>
		public DateTime Timestamp { get; set; }

		/// <summary>
		/// Leaves every field at its default, such as Guid.Empty, false or null, until Read fills
		/// them.
		/// </summary>
		public GetPendingPublishPackagesRequest()
		{
		}

		/// <summary>
		/// Copies each context value one by one, so the request holds a snapshot and does not
		/// follow later changes to commonContext. A null commonContext throws
		/// NullReferenceException at the first property access.
		/// </summary>
		public GetPendingPublishPackagesRequest(DateTime currentLocationBusinessDate, ICommonContext commonContext)
		{
			this.CurrentLocationBusinessDate = currentLocationBusinessDate;
			this.ContextGroupId = commonContext.ContextGroupId;
			this.ContextIsRetry = commonContext.ContextIsRetry;
			this.ContextLocationId = commonContext.ContextLocationId;
			this.ContextPackageSearchLimitedToDate = commonContext.ContextPackageSearchLimitedToDate;
			this.ContextPackageSearchLimitedToPackageId = commonContext.ContextPackageSearchLimitedToPackageId;
			this.ContextQueryScope = commonContext.ContextQueryScope;
			this.CorrelationId = commonContext.CorrelationId;
			this.Operation = commonContext.Operation;
			this.Timestamp = commonContext.Timestamp;
		}

        [Newtonsoft.Json.JsonConstructor]
		public GetPendingPublishPackagesRequest(
			DateTime currentLocationBusinessDate,
			Guid contextGroupId,
			bool contextIsRetry,
			Guid contextLocationId,
			DateTime? contextPackageSearchLimitedToDate,
			Guid? contextPackageSearchLimitedToPackageId,
			PackageQueryScope contextQueryScope,
			string correlationId,
			RequestTypes operation,
			DateTime timestamp)
		{
			this.CurrentLocationBusinessDate = currentLocationBusinessDate;
			this.ContextGroupId = contextGroupId;
			this.ContextIsRetry = contextIsRetry;
			this.ContextLocationId = contextLocationId;
			this.ContextPackageSearchLimitedToDate = contextPackageSearchLimitedToDate;
			this.ContextPackageSearchLimitedToPackageId = contextPackageSearchLimitedToPackageId;
			this.ContextQueryScope = contextQueryScope;
			this.CorrelationId = correlationId;
			this.Operation = operation;
			this.Timestamp = timestamp;
		}

		/// <inheritdoc />
		protected override void Read(IReader reader)
		{
			// Base fields come first; a field added here must be added at the same position in
			// Write.
			base.Read(reader);

			this.CurrentLocationBusinessDate = reader.ReadDateTime();
			this.ContextGroupId = reader.ReadGuid();
			this.ContextIsRetry = reader.ReadBoolean();
			this.ContextLocationId = reader.ReadGuid();
			// The nullable date and Guid use the Null read variants, matching WriteDateTimeNull
			// and WriteGuidNull in Write.
			this.ContextPackageSearchLimitedToDate = reader.ReadDateTimeNull();
			this.ContextPackageSearchLimitedToPackageId = reader.ReadGuidNull();
			// Enums travel as Int32, and the cast does not check the value, so an undefined number
			// such as 99 is stored as (PackageQueryScope)99 without error.
			this.ContextQueryScope = (PackageQueryScope)reader.ReadInt32();
			this.CorrelationId = reader.ReadString();
			// Operation uses the same unchecked Int32 cast, so both sides must agree on the enum
			// numbering.
			this.Operation = (RequestTypes)reader.ReadInt32();
			this.Timestamp = reader.ReadDateTime();
		}

		/// <inheritdoc />
		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			// CurrentLocationBusinessDate is written first and has a private setter, so outside
			// this class it changes only through construction or Read.
			writer.WriteDateTime(this.CurrentLocationBusinessDate);
			writer.WriteGuid(this.ContextGroupId);
			writer.WriteBoolean(this.ContextIsRetry);
			writer.WriteGuid(this.ContextLocationId);
			writer.WriteDateTimeNull(this.ContextPackageSearchLimitedToDate);
			writer.WriteGuidNull(this.ContextPackageSearchLimitedToPackageId);
			writer.WriteInt32((int)this.ContextQueryScope);
			writer.WriteString(this.CorrelationId);
			writer.WriteInt32((int)this.Operation);
			writer.WriteDateTime(this.Timestamp);
		}
	}
}
