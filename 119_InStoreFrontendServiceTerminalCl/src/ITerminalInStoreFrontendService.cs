/*
 * Declares the synchronous contract a terminal calls on the in-store frontend service. Most
 * members take one request or command object and return nothing, a typed reply, a bare domain
 * object, or a response wrapper. A few take plain values instead: a terminal number, a flag, a
 * time span, a business date or a list of strings. The contract holds no state beyond the one
 * initialization flag, and it imposes no call order. The aliases below fix which request types the
 * signatures bind to.
 */
using Pos.InStoreClientService.Message;
using Pos.InStoreClientService.Message.Generic;
using Syrator.InStoreFrontendService.ClientService.Messages;
using Pos.InStore.Messages.Responses;
using Pos.State.Persistence;
using Syrator.InStoreFrontendService.Contracts.Journal;
using GetChangesetRequest = Pos.InStoreClientService.Message.GetChangesetRequest;
using GetCustomerActivityRequest = Pos.InStoreClientService.Message.GetCustomerActivityRequest;
using GetFutureDateOrdersRequest = Pos.InStoreClientService.Message.GetFutureDateOrdersRequest;
using GetGlobalSettingsRequest = Pos.InStoreClientService.Message.GetGlobalSettingsRequest;
using GetGroupSettingsRequest = Pos.InStoreClientService.Message.GetGroupSettingsRequest;
using GetHistoricalOrdersRequest = Pos.InStoreClientService.Message.GetHistoricalOrdersRequest;
using GetJournalEntriesRequest = Pos.InStoreClientService.Message.GetJournalEntriesRequest;
using GetLocationSettingsRequest = Pos.InStoreClientService.Message.GetLocationSettingsRequest;
using GetLoyaltyAwardsRequest = Pos.InStoreClientService.Message.GetLoyaltyAwardsRequest;
using GetMessagingConfigurationRequest = Pos.InStoreClientService.Message.GetMessagingConfigurationRequest;
using GetPendingPublishPackagesRequest = Pos.InStoreClientService.Message.GetPendingPublishPackagesRequest;
using GetSingleUsePromotionByCodeRequest = Pos.InStoreClientService.Message.GetSingleUsePromotionByCodeRequest;
using GetTerminalStatusesRequest = Pos.InStoreClientService.Message.GetTerminalStatusesRequest;
using LookupCustomerRequest = Pos.InStoreClientService.Message.LookupCustomerRequest;

namespace InStoreFrontendService.TerminalClient
{
	public interface ITerminalInStoreFrontendService
	{
		/// <summary>
		/// This is the contract's only property, and it is read-only. Nothing in the interface
		/// stops members from being called while it is false, so callers must check it themselves.
		/// </summary>
		bool IsTerminalInitialized { get; }

		void AddAudits( AddAuditsRequest request );
		AddCustomerResponse AddCustomer( AddCustomerCommand request );
		void AddFutureDateOrder( AddFutureDateOrderCommand request );
		void AddLoyaltyActivity( AddLoyaltyActivityRequest request );
		void AddLoyaltyActivityForNewCard( AddLoyaltyActivityForNewCardCommand request );
		/// <summary>
		/// Unlike most members, this returns its reply inside the concrete generic Response type,
		/// so callers unwrap the AddTerminalMessageQueueReply from it.
		/// </summary>
		Response< AddTerminalMessageQueueReply > AddTerminalMessageQueue( AddTerminalMessageQueueRequest request );
		/// <summary>
		/// The result type is fully qualified, so it binds to the Data namespace type whatever the
		/// usings import.
		/// </summary>
		Pos.InStoreClientService.Data.BeginSessionResult BeginSession( BeginSessionRequest request );
		void ChangeLoadBalanceOverride( ChangeLoadBalanceOverrideRequest request );
		void ChargeHouseAccount( ChargeHouseAccountRequest request );
		CheckJournalEntryForUnprocessedEventsReply CheckJournalEntryForUnprocessedEvents( CheckJournalEntryForUnprocessedEventsRequest request );
		/// <summary>
		/// The request type is fully qualified from the Contracts.Settings namespace rather than
		/// taken from the usings.
		/// </summary>
		void ChangesetEventPublished( Syrator.InStoreFrontendService.Contracts.Settings.ChangesetEventPublishedRequest request );
		void ClearEmployeeSyncStatus();
		void DeleteDeposits( DeleteDepositsRequest request );
		void DeleteLoyaltyActivityForOrder( DeleteLoyaltyActivityForOrderCommand request );
		void EndSession( EndSessionRequest request );
		/// <summary>
		/// The alert configuration comes back as a mutable Dictionary keyed by int, not as a reply
		/// object.
		/// </summary>
		System.Collections.Generic.Dictionary< int, Pos.Alerting.Alert > GetAlertConfiguration( AlertConfigurationRequest request );
		Syrator.InStoreFrontendService.Contracts.AwsCredentials GetAssumedAwsCredentials( AssumedAwsCredentialsRequest request );
		/// <summary>
		/// This returns the same credentials type as GetAssumedAwsCredentials but takes no request,
		/// so it has no per-call inputs.
		/// </summary>
		Syrator.InStoreFrontendService.Contracts.AwsCredentials GetAwsCredentials();
		Syrator.InStoreFrontendService.Contracts.AwsOverridesConfiguration GetAwsOverridesConfiguration();
		GetChangesetReply GetChangeset( GetChangesetRequest request );
		GetCustomerReply GetCustomer( GetCustomerRequest request );
		GetCustomerActivityReply GetCustomerActivity( GetCustomerActivityRequest request );
		GetCustomerLoyaltyActivitySummaryReply GetCustomerLoyaltyActivitySummary( GetCustomerLoyaltyActivitySummaryRequest request );
		GetDepositsReply GetDeposits( GetDepositsRequest request );
		GetFeatureFlagsReply GetFeatureFlags( GetFeatureFlagsRequest request );
		GetFullEventsReply GetFullEvents( GetFullEventsRequest request );
		/// <summary>
		/// GetGlobalSettings, GetGroupSettings and GetLocationSettings return the settings objects
		/// themselves rather than reply wrappers.
		/// </summary>
		Pos.Global.Settings.GlobalSettings GetGlobalSettings( GetGlobalSettingsRequest request );
		GetGroupDomainByLocationReply GetGroupDomainByLocation( GetGroupDomainByLocationRequest request );
		RequestHandlers.GetGroupIdReply GetGroupId( GetGroupIdRequest request );
		GetGroupLocationsReply GetGroupLocationsForLocation( GetGroupLocationsRequest request );
		Pos.InStoreClientService.Data.GroupSettings GetGroupSettings( GetGroupSettingsRequest request );
		GetHighestSequenceReply GetHighestSequence( GetHighestSequenceRequest request );
		/// <summary>
		/// This has exactly the same request and reply types as GetHighestSequence. Only the member
		/// called differs, so swapping the two calls still compiles.
		/// </summary>
		GetHighestSequenceReply GetHighestSequenceFromSQLServer( GetHighestSequenceRequest request );
		GetHistoricalOrdersReply GetHistoricalOrders( GetHistoricalOrdersRequest request );
		GetHouseAccountByNumberReply GetHouseAccountByNumber( GetHouseAccountByNumberRequest request );
		Pos.Image GetImage( GetImageRequest request );
		Syrator.InStoreFrontendService.Contracts.InStoreClientConfiguration GetInStoreClientConfiguration( GetInStoreClientConfigurationRequest request );
		/// <summary>
		/// The reply is returned through the generic IResponse interface, not the concrete Response
		/// used by AddTerminalMessageQueue.
		/// </summary>
		Pos.InStoreClientService.Message.Interfaces.IResponse<GetInStoreSettingsReply> GetInStoreSettings( GetInStoreSettingsRequest request );
		JournalEntryList GetJournalEntries( GetJournalEntriesRequest request );
		Pos.State.Data.StateSourceSequences GetJournalEntrySequences( GetJournalEntrySequencesRequest request );
		Pos.LaborScheduleDay GetLaborSchedule( GetLaborScheduleRequest request );
		/// <summary>
		/// This takes the same request as GetLaborSchedule but returns a GetLaborScheduleReply
		/// instead of a bare Pos.LaborScheduleDay.
		/// </summary>
		GetLaborScheduleReply GetLaborScheduleWithModifiedTime( GetLaborScheduleRequest request );
		Pos.State.Orders GetFutureDateOrders( GetFutureDateOrdersRequest request );
		Pos.Settings.LocationSettings GetLocationSettings( GetLocationSettingsRequest request );
		/// <summary>
		/// Like GetInStoreSettings, this wraps its reply in the generic IResponse interface.
		/// </summary>
		Pos.InStoreClientService.Message.Interfaces.IResponse<GetEmployeeSnapshotReply> GetEmployeeSnapshot( GetEmployeeSnapshotRequest request );
		GetLoyaltyAwardsReply GetLoyaltyAwards( GetLoyaltyAwardsRequest request );
		GetMessagingConfigurationReply GetMessagingConfiguration( GetMessagingConfigurationRequest request );
		/// <summary>
		/// This is the only member keyed by a plain int terminal number, and it returns raw bytes
		/// rather than a typed object.
		/// </summary>
		byte[] GetOrCreateAccessKey( int terminalNumber );
		OrderDataFeedConfiguration GetOrderDataFeedConfiguration( OrderDataFeedConfigurationRequest request );
		GetPendingPublishPackagesReply GetPendingPublishPackages( GetPendingPublishPackagesRequest request );
		GetS3ObjectReply GetS3Object( GetS3ObjectRequest request );
		GetSingleUsePromotionByCodeReply GetSingleUsePromotionByCode( GetSingleUsePromotionByCodeRequest request );
		Pos.State.Labor.Shifts GetShifts( GetShiftsRequest request );
		Pos.Sound GetSound( GetSoundRequest request );
		Pos.State.Processing.StateSignature GetStateSignature( GetStateSignatureRequest request );
		/// <summary>
		/// The single bool is the only input, so one member serves both values of privateKey and
		/// returns raw bytes for each.
		/// </summary>
		byte[] GetTerminalEncryptionKey( bool privateKey );
		GetTerminalStatusesReply GetTerminalStatuses( GetTerminalStatusesRequest request );
		GetValidateNodeSettingsContextReply GetValidateNodeSettingsContext( GetValidateNodeSettingsContextRequest request );
		LookupCustomerReply LookupCustomer( LookupCustomerRequest request );
		Syrator.InStoreFrontendService.Contracts.Orders.OrderIdExistsReply OrderIdExists( Syrator.InStoreFrontendService.Contracts.Orders.OrderIdExistsRequest request );
		/// <summary>
		/// This takes the interval as a TimeSpan value rather than a request object.
		/// </summary>
		void PostHeartbeat( System.TimeSpan heartbeatInterval );
		void ProcessClosedOrderForLoyalty( ProcessClosedOrderForLoyaltyCommand request );
		/// <summary>
		/// The business date is passed as a bare DateTime. The result is the non-generic IResponse,
		/// so no typed reply comes back.
		/// </summary>
		Pos.InStoreClientService.Message.Interfaces.IResponse ProcessEndOfDay( System.DateTime businessDate );
		void PromoteLocationSettings( PromoteLocationSettingsRequest request );
		void RedeemLoyaltyAward( RedeemLoyaltyAwardRequest request );
		void RedeemSingleUsePromotionCode( RedeemSingleUsePromotionCodeRequest request );
		void RemoveHouseAccountSale( RemoveHouseAccountSaleRequest request );
		void RemoveLoyaltyActivity( RemoveLoyaltyActivityRequest request );
		void ReplaceCustomerCard( ReplaceCustomerCardRequest request );
		ReportReply Report( ReportRequest request );
		/// <summary>
		/// The errors are passed as a List of strings, with no request object, and a
		/// ReportCriticalErrorsReply is returned.
		/// </summary>
		RequestHandlers.ReportCriticalErrorsReply ReportCriticalErrors( System.Collections.Generic.List<string> errors );
		void ReportMaintenanceServiceError( ReportMaintenanceServiceErrorRequest request );
		void ReportStateError( ReportStateErrorRequest request );
		void RushKitchenOrder( RushKitchenOrderRequest request );

		/// <summary>
		/// This takes a SendElectronicReceiptCommand, so the method name and the parameter type
		/// name differ.
		/// </summary>
		void SendEmail( SendElectronicReceiptCommand request );
		void SendJournalEvents( SendJournalEventsCommand request );
		/// <summary>
		/// This has the same parameter type as SendJournalEvents, so a caller can pass one command
		/// to either member.
		/// </summary>
		void SendJournalEventsToSQLServer( SendJournalEventsCommand request );
		void SendOrderBumpEmail( SendOrderBumpEmailCommand request );
		void SetLogin( SetLoginCommand request );
		void SetSequenceStatus( SetSequenceStatusCommand request );
		/// <summary>
		/// This returns SynchronizationGroups directly rather than a reply type.
		/// </summary>
		Pos.Synchronization.SynchronizationGroups SynchronizeData( SynchronizeDataRequest request );
		void SubmitAlertNotificationRequest( AlertNotificationRequest request );
		/// <summary>
		/// SubmitLocationPublishPackageResponse and SubmitLocationValidatePackageResponse each
		/// return their own reply type rather than void.
		/// </summary>
		SubmitLocationPublishPackageResponseReply SubmitLocationPublishPackageResponse( SubmitLocationPublishPackageResponseRequest request );
		SubmitLocationValidatePackageResponseReply SubmitLocationValidatePackageResponse( SubmitLocationValidatePackageResponseRequest request );
		void SynchronizeState( SynchronizeStateRequest request );
		void UnredeemSingleUsePromotionCode( UnredeemSingleUsePromotionCodeRequest request );
		void UpdateCustomer( UpdateCustomerRequest request );
		/// <summary>
		/// UpdateEmployeeCard and UpdateEmployeeFingerprint return the non-generic IResponse,
		/// unlike UpdateEmployeePin, which returns void.
		/// </summary>
		Pos.InStoreClientService.Message.Interfaces.IResponse UpdateEmployeeCard( UpdateEmployeeCardRequest request );
		Pos.InStoreClientService.Message.Interfaces.IResponse UpdateEmployeeFingerprint( UpdateEmployeeFingerprintRequest request );
		void UpdateEmployeePin( UpdateEmployeePinRequest request );
		/// <summary>
		/// This is the only UpdateEmployee member that returns a typed reply.
		/// </summary>
		UpdateEmployeeSnapshotReply UpdateEmployeeSnapshot( UpdateEmployeeSnapshotRequest request );
		void UpdateEmployeeSyncStatus( UpdateEmployeeSyncStatusRequest request );
		void UpdateForEndOfDay( UpdateForEndOfDayRequest request );
		void UpdateFutureDateOrder( UpdateFutureDateOrderCommand request );
		void UpdateFutureDateOrderStatus( UpdateFutureDateOrderStatusCommand request );
		void UpdateTerminalEndpointConnectivityStatus( UpdateTerminalEndpointConnectivityStatusRequest request );
		void UpdateTerminalStatus( UpdateTerminalStatusRequest request );
		void UpsertDeposit( UpsertDepositRequest request );
		/// <summary>
		/// This takes a command object and returns nothing, as the other FutureDateOrder members
		/// do.
		/// </summary>
		void NotifyFutureDateOrder(NotifyFutureDateOrderCommand request);
	}
}
