/*
 * Wraps another terminal in-store frontend service so that an Unauthorized reply makes the cached
 * authorization token get dropped. Every interface method forwards its arguments unchanged to the
 * wrapped service through one of two InvokeAndProcessException overloads. Calls that return a
 * value use the generic overload, and void calls use the private overload, which adapts them. When
 * the wrapped call throws an InStoreFrontendServiceException carrying an
 * HttpStatusCode.Unauthorized status, the wrapper logs it, clears the token through the token
 * provider, and rethrows. Any other failure or result passes through untouched.
 */
using Microsoft.Extensions.Logging;
using Pos.InStoreClientService.Data;
using Pos.InStoreClientService.Message;
using Pos.InStoreClientService.Message.Generic;
using Pos.InStoreClientService.Message.Interfaces;
using System;
using System.Collections.Generic;
using System.Net;
using InStoreFrontendService.Client;
using Syrator.InStoreFrontendService.Contracts;
using Syrator.InStoreFrontendService.ClientService.Messages;
using InStoreFrontendService.TerminalClient;
using InStoreFrontendService.TerminalClient.RequestHandlers;
using Syrator.InStoreFrontendService.Contracts.Journal;
using Syrator.InStoreFrontendService.Contracts.Settings;
using Syrator.InStoreFrontendService.Contracts.Orders;
using InStoreFrontendService.TerminalClient.Services;
using Pos.Alerting;
using Pos.Global.Settings;
using Pos.State;
using Pos.State.Data;
using Pos.State.Labor;
using Pos.State.Persistence;
using Pos.State.Processing;
using Pos.Synchronization;
using Pos.Settings;
using Pos.InStore.Messages.Responses;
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
using SubmitLocationPublishPackageResponseRequest = Pos.InStoreClientService.Message.SubmitLocationPublishPackageResponseRequest;
using SubmitLocationPublishPackageResponseReply = Pos.InStoreClientService.Message.SubmitLocationPublishPackageResponseReply;
using SubmitLocationValidatePackageResponseRequest = Pos.InStoreClientService.Message.SubmitLocationValidatePackageResponseRequest;
using SubmitLocationValidatePackageResponseReply = Pos.InStoreClientService.Message.SubmitLocationValidatePackageResponseReply;
using ChangesetEventPublishedRequest = Syrator.InStoreFrontendService.Contracts.Settings.ChangesetEventPublishedRequest;

namespace Pos.Windows.Service
{
    /// <summary>
    /// Decorator over ITerminalInStoreFrontendService. It holds no state of its own beyond its
    /// three dependencies, so it is as thread-safe as the wrapped service and token provider are.
    /// </summary>
    public class AuthorizationTokenClearingInStoreFrontendService : ITerminalInStoreFrontendService
    {
        /// <summary>
        /// Target of every forwarded call. Results and exceptions from it reach the caller exactly
        /// as produced, apart from the token side effect on Unauthorized.
        /// </summary>
        private readonly ITerminalInStoreFrontendService _innerService;
        /// <summary>
        /// Only ClearToken is called on this provider, and only after an Unauthorized status has
        /// been seen.
        /// </summary>
        private readonly IAuthorizationTokenProvider _tokenProvider;
        /// <summary>
        /// Used for a single informational message when a token is cleared; no other path logs.
        /// </summary>
        private readonly ILogger<AuthorizationTokenClearingInStoreFrontendService> _logger;
        
        /// <summary>
        /// Read straight from the wrapped service without the exception handler, so an exception
        /// thrown here is never inspected for an Unauthorized status.
        /// </summary>
        public bool IsTerminalInitialized => _innerService.IsTerminalInitialized;

        /// <summary>
        /// All three dependencies are required; the wrapped service is passed second even though it
        /// is the object being decorated.
        /// </summary>
        public AuthorizationTokenClearingInStoreFrontendService(IAuthorizationTokenProvider tokenProvider, 
                                                                ITerminalInStoreFrontendService innerService, 
                                                                ILogger<AuthorizationTokenClearingInStoreFrontendService> logger)
        {
            // Each null check throws ArgumentNullException naming the offending parameter, so a
            // misconfigured container fails here at construction rather than on the first
            // forwarded call.
            _tokenProvider = tokenProvider ?? throw new ArgumentNullException(nameof(tokenProvider));
            _innerService = innerService ?? throw new ArgumentNullException(nameof(innerService));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }
         
        /// <summary>
        /// Void members like this one resolve to the private Action overload, because their lambdas
        /// have braces but no return value and cannot convert to Func&lt;T&gt;.
        /// </summary>
        public void AddAudits(AddAuditsRequest request)
        {
            // The request is captured by the lambda and used synchronously inside the call, so the
            // wrapped service sees the same instance the caller passed.
            InvokeAndProcessException(() => { _innerService.AddAudits(request);});
        }

        public void AddFutureDateOrder(AddFutureDateOrderCommand request)
        {
            InvokeAndProcessException(() => { _innerService.AddFutureDateOrder(request);});
        }

        public void AddLoyaltyActivity(AddLoyaltyActivityRequest request)
        {
            InvokeAndProcessException(() => { _innerService.AddLoyaltyActivity(request);});
        }

        public Response<AddTerminalMessageQueueReply> AddTerminalMessageQueue(AddTerminalMessageQueueRequest request)
        {
            // Value-returning members bind to the generic overload with T inferred from the
            // lambda's return type, here Response<AddTerminalMessageQueueReply>, and the reply is
            // returned as is, including null.
            return InvokeAndProcessException(() => { return _innerService.AddTerminalMessageQueue(request);});
        }

        /// <summary>
        /// Session start goes through the same handler, so an Unauthorized reply while beginning a
        /// session also clears the token before the exception reaches the caller.
        /// </summary>
        public BeginSessionResult BeginSession(BeginSessionRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.BeginSession(request);});
        }

        public void ChangeLoadBalanceOverride(ChangeLoadBalanceOverrideRequest request)
        {
            InvokeAndProcessException(() => { _innerService.ChangeLoadBalanceOverride(request);});
        }

        public void ChangesetEventPublished(ChangesetEventPublishedRequest request)
        {
            InvokeAndProcessException(() => { _innerService.ChangesetEventPublished(request);});
        }

        public void ChargeHouseAccount(ChargeHouseAccountRequest request)
        {
            InvokeAndProcessException(() => { _innerService.ChargeHouseAccount(request);});
        }

        public CheckJournalEntryForUnprocessedEventsReply CheckJournalEntryForUnprocessedEvents(CheckJournalEntryForUnprocessedEventsRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.CheckJournalEntryForUnprocessedEvents(request);});
        }

        /// <summary>
        /// Parameterless calls are wrapped the same way; only the wrapped service's exception
        /// decides whether the token is touched.
        /// </summary>
        public void ClearEmployeeSyncStatus()
        {
            InvokeAndProcessException(() => { _innerService.ClearEmployeeSyncStatus();});
        }

        public void DeleteDeposits(DeleteDepositsRequest request)
        {
            InvokeAndProcessException(() => { _innerService.DeleteDeposits(request);});
        }

        public void DeleteLoyaltyActivityForOrder(DeleteLoyaltyActivityForOrderCommand request)
        {
            InvokeAndProcessException(() => { _innerService.DeleteLoyaltyActivityForOrder(request);});
        }

        public void EndSession(EndSessionRequest request)
        {
            InvokeAndProcessException(() => { _innerService.EndSession(request);});
        }

        /// <summary>
        /// Credential lookups are not treated specially: they are cleared-on-401 exactly like every
        /// other forwarded call.
        /// </summary>
        public AwsCredentials GetAwsCredentials()
        {
            return InvokeAndProcessException(() => { return _innerService.GetAwsCredentials();});
        }

        public AwsOverridesConfiguration GetAwsOverridesConfiguration()
        {
            return InvokeAndProcessException(() => { return _innerService.GetAwsOverridesConfiguration();});
        }

        /// <summary>
        /// The dictionary instance from the wrapped service is handed back directly, so callers
        /// share whatever the wrapped service returned.
        /// </summary>
        public Dictionary<int, Alert> GetAlertConfiguration(AlertConfigurationRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetAlertConfiguration(request);});
        }

        public GetChangesetReply GetChangeset(GetChangesetRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetChangeset(request);});
        }

        public GetCustomerReply GetCustomer(GetCustomerRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetCustomer(request);});
        }

        public GetCustomerActivityReply GetCustomerActivity(GetCustomerActivityRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetCustomerActivity(request);});
        }

        public GetCustomerLoyaltyActivitySummaryReply GetCustomerLoyaltyActivitySummary(GetCustomerLoyaltyActivitySummaryRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetCustomerLoyaltyActivitySummary(request);});
        }

        public GetDepositsReply GetDeposits(GetDepositsRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetDeposits(request);});
        }

        public GetFullEventsReply GetFullEvents(GetFullEventsRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetFullEvents(request);});
        }

        public GlobalSettings GetGlobalSettings(GetGlobalSettingsRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetGlobalSettings(request);});
        }

        public GetGroupDomainByLocationReply GetGroupDomainByLocation(GetGroupDomainByLocationRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetGroupDomainByLocation(request);});
        }

        public GetGroupLocationsReply GetGroupLocationsForLocation(GetGroupLocationsRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetGroupLocationsForLocation(request);});
        }

        public GroupSettings GetGroupSettings(GetGroupSettingsRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetGroupSettings(request);});
        }

        public GetGroupIdReply GetGroupId(GetGroupIdRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetGroupId(request);});
        }
        
        public GetHistoricalOrdersReply GetHistoricalOrders(GetHistoricalOrdersRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetHistoricalOrders(request);});
        }

        public GetHouseAccountByNumberReply GetHouseAccountByNumber(GetHouseAccountByNumberRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetHouseAccountByNumber(request);});
        }

        /// <summary>
        /// Binary payload lookups such as images and sounds pass through unchanged; this wrapper
        /// never inspects reply contents, only exceptions.
        /// </summary>
        public Image GetImage(GetImageRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetImage(request);});
        }

        public InStoreClientConfiguration GetInStoreClientConfiguration(GetInStoreClientConfigurationRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetInStoreClientConfiguration(request);});
        }

        /// <summary>
        /// Interface-typed replies work with the generic overload too, since T is inferred as
        /// IResponse&lt;GetInStoreSettingsReply&gt; from the lambda.
        /// </summary>
        public IResponse<GetInStoreSettingsReply> GetInStoreSettings(GetInStoreSettingsRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetInStoreSettings(request);});
        }

        public JournalEntryList GetJournalEntries(GetJournalEntriesRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetJournalEntries(request);});
        }

        public StateSourceSequences GetJournalEntrySequences(GetJournalEntrySequencesRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetJournalEntrySequences(request);});
        }

        public LocationSettings GetLocationSettings(GetLocationSettingsRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetLocationSettings(request);});
        }

        public IResponse<GetEmployeeSnapshotReply> GetEmployeeSnapshot(GetEmployeeSnapshotRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetEmployeeSnapshot(request);});
        }

        public LaborScheduleDay GetLaborSchedule(GetLaborScheduleRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetLaborSchedule(request);});
        }

        public GetLaborScheduleReply GetLaborScheduleWithModifiedTime(GetLaborScheduleRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetLaborScheduleWithModifiedTime(request);});
        }

        public Orders GetFutureDateOrders(GetFutureDateOrdersRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetFutureDateOrders(request);});
        }

        public GetLoyaltyAwardsReply GetLoyaltyAwards(GetLoyaltyAwardsRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetLoyaltyAwards(request);});
        }

        public GetMessagingConfigurationReply GetMessagingConfiguration(GetMessagingConfigurationRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetMessagingConfiguration(request);});
        }

        /// <summary>
        /// Non-request arguments such as a terminal number are forwarded verbatim; no validation of
        /// the value happens here.
        /// </summary>
        public byte[] GetOrCreateAccessKey(int terminalNumber)
        {
            return InvokeAndProcessException(() => { return _innerService.GetOrCreateAccessKey(terminalNumber);});
        }

        public GetPendingPublishPackagesReply GetPendingPublishPackages(GetPendingPublishPackagesRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetPendingPublishPackages(request);});
        }

        public GetSingleUsePromotionByCodeReply GetSingleUsePromotionByCode(GetSingleUsePromotionByCodeRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetSingleUsePromotionByCode(request);});
        }

        public Shifts GetShifts(GetShiftsRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetShifts(request);});
        }

        public Sound GetSound(GetSoundRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetSound(request);});
        }

        public StateSignature GetStateSignature(GetStateSignatureRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetStateSignature(request);});
        }

        /// <summary>
        /// The flag is passed through as given, so which key comes back depends entirely on the
        /// wrapped service.
        /// </summary>
        public byte[] GetTerminalEncryptionKey(bool privateKey)
        {
            return InvokeAndProcessException(() => { return _innerService.GetTerminalEncryptionKey(privateKey);});
        }

        public GetTerminalStatusesReply GetTerminalStatuses(GetTerminalStatusesRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetTerminalStatuses(request);});
        }

        public GetValidateNodeSettingsContextReply GetValidateNodeSettingsContext(GetValidateNodeSettingsContextRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetValidateNodeSettingsContext(request);});
        }

        /// <summary>
        /// Runs func and returns its result. Only InStoreFrontendServiceException is caught; every
        /// other exception type propagates without logging or clearing the token. Public, so other
        /// code can route its own calls through the same Unauthorized handling.
        /// </summary>
        public T InvokeAndProcessException<T>(Func<T> func)
        {
            try
            {
                // A successful call returns immediately; the catch below only runs when the
                // wrapped call fails.
                return func.Invoke();
            }
            catch (InStoreFrontendServiceException e)
            {
                // Exception.Data returns null for a missing key, and the type pattern fails on
                // null or on any value that is not an HttpStatusCode. For example, with
                // Data["statusCode"] set to HttpStatusCode.Unauthorized (401), the token is
                // cleared. With HttpStatusCode.NotFound (404), or with no statusCode entry at all,
                // nothing is cleared and the exception is only rethrown.
                if (e.Data["statusCode"] is HttpStatusCode statusCode && statusCode == HttpStatusCode.Unauthorized)
                {
                    // Logged before clearing, so the message appears even if ClearToken itself
                    // throws.
                    _logger.LogInformation("'Unauthorized' returned from ISFS - clearing authorization token.");

                    // Runs before the rethrow, so any handler higher up the stack already sees the
                    // token gone. Each Unauthorized failure clears again; there is no check for
                    // whether a token was present.
                    _tokenProvider.ClearToken();
                }

                // A bare throw rethrows the same exception object with its original stack trace,
                // so callers still get the InStoreFrontendServiceException and its Data, whatever
                // the status code.
                throw;
            }
        }

        /// <summary>
        /// Adapts void calls onto the generic overload so the catch-and-clear logic exists in one
        /// place only.
        /// </summary>
        private void InvokeAndProcessException(Action action)
        {
            // T is fixed to bool because Func needs some return type; the returned value is
            // discarded by this method.
            InvokeAndProcessException<bool>(() =>
            {
                // Any exception from the action escapes here and is handled by the generic
                // overload's catch exactly as for value-returning calls.
                action.Invoke();
                // Reached only when the action completed without throwing; the constant never
                // leaves this method.
                return true;
            });
        }

        /// <summary>
        /// Customer lookup follows the same return path: reply handed back unchanged, Unauthorized
        /// clears the token and rethrows.
        /// </summary>
        public LookupCustomerReply LookupCustomer(LookupCustomerRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.LookupCustomer(request);});
        }

        public void NotifyFutureDateOrder(NotifyFutureDateOrderCommand request)
        {
            InvokeAndProcessException(() => { _innerService.NotifyFutureDateOrder(request);});
        }

        public OrderIdExistsReply OrderIdExists(OrderIdExistsRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.OrderIdExists(request);});
        }

        /// <summary>
        /// The interval value is forwarded as given; a failed heartbeat with a 401 status clears
        /// the token like any other call.
        /// </summary>
        public void PostHeartbeat(TimeSpan heartbeatInterval)
        {
            InvokeAndProcessException(() => { _innerService.PostHeartbeat(heartbeatInterval);});
        }

        /// <summary>
        /// The business date passes through unchanged, and the non-generic IResponse becomes T for
        /// the generic overload.
        /// </summary>
        public IResponse ProcessEndOfDay(DateTime businessDate)
        {
            return InvokeAndProcessException(() => { return _innerService.ProcessEndOfDay(businessDate);});
        }

        public void PromoteLocationSettings(PromoteLocationSettingsRequest request)
        {
            InvokeAndProcessException(() => { _innerService.PromoteLocationSettings(request);});
        }

        public void RedeemLoyaltyAward(RedeemLoyaltyAwardRequest request)
        {
            InvokeAndProcessException(() => { _innerService.RedeemLoyaltyAward(request);});
        }

        public void RedeemSingleUsePromotionCode(RedeemSingleUsePromotionCodeRequest request)
        {
            InvokeAndProcessException(() => { _innerService.RedeemSingleUsePromotionCode(request);});
        }

        public void RemoveHouseAccountSale(RemoveHouseAccountSaleRequest request)
        {
            InvokeAndProcessException(() => { _innerService.RemoveHouseAccountSale(request);});
        }

        public void RemoveLoyaltyActivity(RemoveLoyaltyActivityRequest request)
        {
            InvokeAndProcessException(() => { _innerService.RemoveLoyaltyActivity(request);});
        }

        public void ReplaceCustomerCard(ReplaceCustomerCardRequest request)
        {
            InvokeAndProcessException(() => { _innerService.ReplaceCustomerCard(request);});
        }

        public ReportReply Report(ReportRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.Report(request);});
        }

        /// <summary>
        /// The caller's list object itself is passed to the wrapped service, so any change the
        /// wrapped service makes to it is visible to the caller.
        /// </summary>
        public ReportCriticalErrorsReply ReportCriticalErrors(List<string> errors)
        {
            return InvokeAndProcessException(() => { return _innerService.ReportCriticalErrors(errors);});
        }

        public void ReportMaintenanceServiceError(ReportMaintenanceServiceErrorRequest request)
        {
            InvokeAndProcessException(() => { _innerService.ReportMaintenanceServiceError(request);});
        }

        public void ReportStateError(ReportStateErrorRequest request)
        {
            InvokeAndProcessException(() => { _innerService.ReportStateError(request);});
        }

        public void RushKitchenOrder(RushKitchenOrderRequest request)
        {
            InvokeAndProcessException(() => { _innerService.RushKitchenOrder(request);});
        }

        public void SubmitAlertNotificationRequest(AlertNotificationRequest request)
        {
            InvokeAndProcessException(() => { _innerService.SubmitAlertNotificationRequest(request);});
        }

        /// <summary>
        /// The aliased request and reply types from Pos.InStoreClientService.Message are the ones
        /// used here, chosen by the using aliases at the top of the file.
        /// </summary>
        public SubmitLocationPublishPackageResponseReply SubmitLocationPublishPackageResponse(SubmitLocationPublishPackageResponseRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.SubmitLocationPublishPackageResponse(request);});
        }

        public SubmitLocationValidatePackageResponseReply SubmitLocationValidatePackageResponse(SubmitLocationValidatePackageResponseRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.SubmitLocationValidatePackageResponse(request);});
        }

        /// <summary>
        /// Data synchronization returns the wrapped service's groups directly; a partial failure
        /// surfaces only as an exception from the wrapped call.
        /// </summary>
        public SynchronizationGroups SynchronizeData(SynchronizeDataRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.SynchronizeData(request);});
        }

        public void SynchronizeState(SynchronizeStateRequest request)
        {
            InvokeAndProcessException(() => { _innerService.SynchronizeState(request);});
        }

        public void UnredeemSingleUsePromotionCode(UnredeemSingleUsePromotionCodeRequest request)
        {
            InvokeAndProcessException(() => { _innerService.UnredeemSingleUsePromotionCode(request);});
        }

        public void UpdateCustomer(UpdateCustomerRequest request)
        {
            InvokeAndProcessException(() => { _innerService.UpdateCustomer(request);});
        }

        /// <summary>
        /// Employee card and fingerprint updates return IResponse from the wrapped service rather
        /// than throwing on every failure, so only thrown 401s clear the token, not ones reported
        /// inside a response.
        /// </summary>
        public IResponse UpdateEmployeeCard(UpdateEmployeeCardRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.UpdateEmployeeCard(request);});
        }

        public IResponse UpdateEmployeeFingerprint(UpdateEmployeeFingerprintRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.UpdateEmployeeFingerprint(request);});
        }

        public void UpdateEmployeePin(UpdateEmployeePinRequest request)
        {
            InvokeAndProcessException(() => { _innerService.UpdateEmployeePin(request);});
        }

        public UpdateEmployeeSnapshotReply UpdateEmployeeSnapshot(UpdateEmployeeSnapshotRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.UpdateEmployeeSnapshot(request);});
        }

        public void UpdateEmployeeSyncStatus(UpdateEmployeeSyncStatusRequest request)
        {
            InvokeAndProcessException(() => { _innerService.UpdateEmployeeSyncStatus(request);});
        }

        public void UpdateForEndOfDay(UpdateForEndOfDayRequest request)
        {
            InvokeAndProcessException(() => { _innerService.UpdateForEndOfDay(request);});
        }

        public void UpdateTerminalEndpointConnectivityStatus(UpdateTerminalEndpointConnectivityStatusRequest request)
        {
            InvokeAndProcessException(() => { _innerService.UpdateTerminalEndpointConnectivityStatus(request);});
        }

        public void UpdateTerminalStatus(UpdateTerminalStatusRequest request)
        {
            InvokeAndProcessException(() => { _innerService.UpdateTerminalStatus(request);});
        }

        /// <summary>
        /// Upserts, like the other void commands, give the caller no result; success is the absence
        /// of an exception.
        /// </summary>
        public void UpsertDeposit(UpsertDepositRequest request)
        {
            InvokeAndProcessException(() => { _innerService.UpsertDeposit(request);});
        }

        public OrderDataFeedConfiguration GetOrderDataFeedConfiguration(OrderDataFeedConfigurationRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetOrderDataFeedConfiguration(request);});
        }

        public GetFeatureFlagsReply GetFeatureFlags(GetFeatureFlagsRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetFeatureFlags(request);});
        }

        /// <summary>
        /// The request is forwarded unchanged and the credentials come back untouched from the
        /// wrapped service.
        /// </summary>
        public AwsCredentials GetAssumedAwsCredentials(AssumedAwsCredentialsRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetAssumedAwsCredentials(request);});
        }

        public GetS3ObjectReply GetS3Object(GetS3ObjectRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetS3Object(request);});
        }

        /// <summary>
        /// The plain and SQL Server journal event senders both take a SendJournalEventsCommand and
        /// are forwarded to their same-named counterparts on the wrapped service.
        /// </summary>
        public void SendJournalEvents(SendJournalEventsCommand request)
        {
            InvokeAndProcessException(() => { _innerService.SendJournalEvents(request);});
        }

        public void SendJournalEventsToSQLServer(SendJournalEventsCommand request)
        {
            InvokeAndProcessException(() => { _innerService.SendJournalEventsToSQLServer(request);});
        }

        public GetHighestSequenceReply GetHighestSequence(GetHighestSequenceRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetHighestSequence(request);});
        }

        public GetHighestSequenceReply GetHighestSequenceFromSQLServer(GetHighestSequenceRequest request)
        {
            return InvokeAndProcessException(() => { return _innerService.GetHighestSequenceFromSQLServer(request);});
        }

        /// <summary>
        /// Sequence status updates are void and go through the Action overload, so a 401 here
        /// clears the token just as a failed query would.
        /// </summary>
        public void SetSequenceStatus(SetSequenceStatusCommand request)
        {
            InvokeAndProcessException(() => { _innerService.SetSequenceStatus(request);});
        }

        public AddCustomerResponse AddCustomer(AddCustomerCommand request)
        {
            return InvokeAndProcessException(() => { return _innerService.AddCustomer(request);});
        }

        public void AddLoyaltyActivityForNewCard(AddLoyaltyActivityForNewCardCommand request)
        {
            InvokeAndProcessException(() => { _innerService.AddLoyaltyActivityForNewCard(request);});
        }

        public void ProcessClosedOrderForLoyalty(ProcessClosedOrderForLoyaltyCommand request)
        {
            InvokeAndProcessException(() => { _innerService.ProcessClosedOrderForLoyalty(request);});
        }

        /// <summary>
        /// The method name differs from its request type, but the call maps one-to-one onto the
        /// wrapped SendEmail.
        /// </summary>
        public void SendEmail(SendElectronicReceiptCommand request)
        {
            InvokeAndProcessException(() => { _innerService.SendEmail(request);});
        }

        public void SendOrderBumpEmail(SendOrderBumpEmailCommand request)
        {
            InvokeAndProcessException(() => { _innerService.SendOrderBumpEmail(request);});
        }

        public void SetLogin(SetLoginCommand request)
        {
            InvokeAndProcessException(() => { _innerService.SetLogin(request);});
        }

        public void UpdateFutureDateOrder(UpdateFutureDateOrderCommand request)
        {
            InvokeAndProcessException(() => { _innerService.UpdateFutureDateOrder(request);});
        }

        /// <summary>
        /// Last forwarded member; together with the methods above it, every interface method goes
        /// through the handler, while the IsTerminalInitialized property does not.
        /// </summary>
        public void UpdateFutureDateOrderStatus(UpdateFutureDateOrderStatusCommand request)
        {
            InvokeAndProcessException(() => { _innerService.UpdateFutureDateOrderStatus(request);});
        }
    }
}
