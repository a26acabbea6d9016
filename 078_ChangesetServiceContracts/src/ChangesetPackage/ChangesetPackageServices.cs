/*
 * Defines the shared enums and interfaces for validating and publishing changeset packages to
 * locations. The enums cover status, origin, source and scope, and the interfaces cover a
 * validation token and the context, request and response shapes exchanged with locations. A
 * request implementing ILocationRequestCommon creates its ILocationResponseCommon, which carries
 * the ICommonContext back together with PackageStatusDetails keyed by Guid. Those responses are
 * then taken in through IChangesetPackageHandlerAPI or ILocationResponseHandler. Every type here
 * is an enum or an interface.
 */
using Syrator.Foundation;
using Syrator.Messaging;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace ChangesetService.Contracts.ChangesetPackage
{
	public enum ResultStatus
	{
		Success = 0,
		Failure = 1,
	}

	/// <summary>
	/// Byte-sized codes with explicit values, so stored or sent values stay fixed even if members
	/// are reordered.
	/// </summary>
	public enum ChangesetPackageInStoreMessageTypes : byte
	{
		PackagePublish = 12,
		PackageValidate = 13
	}

	/// <summary>
	/// Active states step by two from 0 to 14, and fault and result states start at 200. Where a
	/// serializer honours EnumMember, Scheduled, Cancelling, TransientFault and HardFault are
	/// written under the different strings shown rather than under their names.
	/// </summary>
	public enum PackageLocationStatus : byte
	{
		[EnumMember(Value = "Unprocessed")]
		Unprocessed = 0,

		[EnumMember(Value = "Validating")]
		Validating = 4,

		[EnumMember(Value = "ScheduledPending")]
		Scheduled = 6,

		[EnumMember(Value = "Publishing")]
		Publishing = 8,

		[EnumMember(Value = "Published")]
		Published = 10,

		[EnumMember(Value = "PendingCancellation")]
		Cancelling = 12,

		[EnumMember(Value = "Cancelled")]
		Cancelled = 14,

		[EnumMember(Value = "Failed")]
		Failed = 200,

		[EnumMember(Value = "TransientErrorPendingAutomaticRetry")]
		TransientFault = 210,

		[EnumMember(Value = "FailedRequiresManualRetry")]
		HardFault = 220,
		/// <summary>
		/// No EnumMember is set from here on, so these members fall back to their own names
		/// wherever names are serialized.
		/// </summary>
		Success = 221,
		LocationError = 222,
		ValidationError = 223,
		ApplyError = 224,
		Error = 225,
		Validated = 226,
		StateValidationFailed = 227,
		ApplyFailed = 228,
		ValidationFailed = 229,
		/// <summary>
		/// Takes the next value after ValidationFailed, 229 + 1 = 230, which still fits the byte
		/// backing.
		/// </summary>
		ValidatedWithErrors,
	}

	public enum NotificationTypes
	{
		[EnumMember(Value = "Publish operation(s) had failed")]
		PublishFailure = 0,

		[EnumMember(Value = "Validation operation(s) had failed")]
		ValidationFailure = 1,

		[EnumMember(Value = "Upgrade operation(s) had failed")]
		UpgradeFailure = 2,

		[EnumMember(Value = "Package Publish was Cancelled successfully.")]
		PackageCancelled = 3,

		[EnumMember(Value = "Publish operation(s) have Succeeded")]
		PublishSuccess = 4,
	}

	public enum RequestTypes
	{
		[EnumMember(Value = "ValidationOperation")]
		Validate = 0,
		[EnumMember(Value = "PublishOperation")]
		Publish = 1
	}

	/// <summary>
	/// Only Unknown has an explicit value and the rest count up from it, so FirstTime is 1 and
	/// ScheduledPublish is 4; inserting a member shifts every later value.
	/// </summary>
	public enum RequestOrigins : byte
	{
		Unknown = 0,
		FirstTime,
		AutomaticRetry,
		ManualRetry,
		ScheduledPublish,
	}

	public enum PackageSources : int
	{
		ChangesetPublisher = 0,
		
		SettingsEditor = 1,

		ExternalAPI = 2,

		ItemsIngestionService = 3,

		// The package scopes that the terminal client's changeset map (119) names.
		Local = 4,
		ParentLocations = 5,
		AncestorLocation = 6
	}

	/// <summary>
	/// Generate binds a token to a package, a location settings version and an optional start time,
	/// while IsValid receives the package and the current settings version rather than the one that
	/// was passed to Generate.
	/// </summary>
	public interface IPackageValidationToken
	{
		string Generate(ChangesetPackage package, int locationSettingsVersion, DateTime? startAt);

		bool IsValid(string token, ChangesetPackage package, int locationSettingsCurrentVersion);
	}

	public interface IPackageValidationTokenData
	{
		Guid PackageId { get; set; }
		DateTime ExpiresUTC { get; set; }
		DateTime PackageLastModifiedUTC { get; set; }
		int PackageHashCode { get; set; }
		int LocationSettingsVersion { get; set; }
	}

	/// <summary>
	/// Values 4 to 6 match PackageSources 4 to 6 (Local, ParentLocations, AncestorLocation) number
	/// for number.
	/// </summary>
	public enum PackageQueryScope
	{
		All = 0,
		FailedLocations_AnyFault = 1,
		FailedLocations_TransientFaults = 2,
		FailedLocations_HardFaults = 3,
		// The location scopes that the terminal client's changeset map (119) names.
		ThisLocationOnly = 4,
		ThisLocationAndParentLocations = 5,
		ThisLocationAndSpecifiedAncestor = 6
	}

	public interface ICommonContext
		: ISerialize
	{
		[DataMember]
		DateTime Timestamp { get; set; }

		[DataMember]
		string CorrelationId { get; set; }

		// Never remove or change comment below, we scan for this to find all locations of Operation.
		// [OPERATION STRING]
		[DataMember]
		RequestTypes Operation { get; set; }

		[DataMember]
		Guid ContextGroupId { get; set; }

		[DataMember]
		Guid ContextLocationId { get; set; }

		[DataMember]
		bool ContextIsRetry { get; set; }

		/// <summary>
		/// Nullable, so a context can leave out either search limit.
		/// </summary>
		[DataMember]
		DateTime? ContextPackageSearchLimitedToDate { get; set; }

		[DataMember]
		Guid? ContextPackageSearchLimitedToPackageId { get; set; }

		[DataMember]
		PackageQueryScope ContextQueryScope { get; set; }
	}

	public interface IChangesetPackageHandlerAPI
	{
		/// <summary>
		/// Works from the location's business date and not the wall clock, together with the
		/// request context.
		/// </summary>
		IEnumerable<ChangesetPackage> GetPendingPublishPackages(DateTime currentLocationBusinessDate, ICommonContext args);

		ResultStatus SubmitLocationPublishPackageResponse(ILocationPublishPackageResponse response);

		ResultStatus SubmitLocationValidatePackageResponse(ILocationValidatePackageResponse response);
	}

	public interface ILocationRequestCommon
		: ICommonMessage
	{
		/// <summary>
		/// Each request builds its own matching response, so the response type follows from the
		/// request type.
		/// </summary>
		ILocationResponseCommon CreateResponse();
	}


	/// <summary>
	/// Pairs the context sent with the request with one PackageStatusDetails entry per Guid key.
	/// </summary>
	public interface ILocationResponseCommon
	{
		// Never remove or change comment below, we scan for this to find all locations of Context.
		// [CONTEXT DATA]
		[DataMember]
		ICommonContext Context { get; set; }

		// Never remove or change comment below, we scan for this to find all locations of Status.
		// [RESPONSE DATA]
		[DataMember]
		Dictionary<Guid, PackageStatusDetails> Status { get; set; }
	}

	public interface ILocationResponseHandler
	{
		Task HandleLocationPublishPackageResponse(ILocationResponseCommon response);

		Task HandleLocationValidatePackageResponse(ILocationResponseCommon response);

		/// <summary>
		/// Takes an untyped body, optional group and location ids and a correlation id, and reports
		/// a bool asynchronously.
		/// </summary>
		Task<bool> HandleResponseBody(
			object body,
			Guid? groupId,
			Guid? locationId,
			string correlationId);
	}

}

namespace ChangesetService.Contracts.ChangesetPackage.HeadlessLocations
{
	public interface IHeadlessLocationPendingPackagesProcessor
	{
		System.Threading.Tasks.Task ValidateAndPublishHeadlessPendingChangesetPackagesAsync();
	}
}
