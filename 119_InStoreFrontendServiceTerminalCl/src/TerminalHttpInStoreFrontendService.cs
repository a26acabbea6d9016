/*
 * Exposes the terminal's in-store frontend operations as plain method calls. Each one turns its
 * input into a request object, hands it to one dedicated handler and returns whatever that
 * handler's Execute yields. Nearly every method builds its handler arguments through
 * BuildTerminalRequestHandlerArgs, which bundles the request with the inherited Options, the
 * shared _logger and a new SyratorMapper; GetTerminalEncryptionKey is the one exception. The only
 * state kept here is _logger, set once in the constructor, plus the inherited Options, and this
 * class enforces no order between calls. No method catches exceptions, so anything a handler
 * throws reaches the caller.
 */
using Syrator.InStoreFrontendService.ClientService.Messages;
using Syrator.InStoreFrontendService.Contracts;
using Syrator.InStoreFrontendService.Contracts.Journal;
using Syrator.InStoreFrontendService.Contracts.Orders;
using Syrator.InStoreFrontendService.Contracts.Settings;
using InStoreFrontendService.Client;
using InStoreFrontendService.TerminalClient.RequestHandlers;
using InStoreFrontendService.TerminalClient.Services;
using Microsoft.Extensions.Logging;
using Pos.Alerting;
using Pos.Global.Settings;
using Pos.Historical;
using Pos.InStore.Messages.Responses;
using Pos.InStoreClientService.Data;
using Pos.InStoreClientService.Message;
using Pos.InStoreClientService.Message.Generic;
using Pos.InStoreClientService.Message.Interfaces;
using Pos.Reporting;
using Pos.Settings;
using Pos.Synchronization;
using System.Collections.Generic;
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
using SubmitLocationPublishPackageResponseReply = Pos.InStoreClientService.Message.SubmitLocationPublishPackageResponseReply;
using SubmitLocationPublishPackageResponseRequest = Pos.InStoreClientService.Message.SubmitLocationPublishPackageResponseRequest;
using SubmitLocationValidatePackageResponseReply = Pos.InStoreClientService.Message.SubmitLocationValidatePackageResponseReply;
using SubmitLocationValidatePackageResponseRequest = Pos.InStoreClientService.Message.SubmitLocationValidatePackageResponseRequest;
using ChangesetEventPublishedRequest = Syrator.InStoreFrontendService.Contracts.Settings.ChangesetEventPublishedRequest;

namespace InStoreFrontendService.TerminalClient
{
        /// <summary>
        /// Adds the operations of ITerminalInStoreFrontendService on top of
        /// HttpInStoreFrontendService, which supplies Options and BuildRequestHandlerArgs, since
        /// neither is declared here. Nothing is cached between calls. Each operation creates its
        /// own argument object and handler, runs it once and drops both when it returns.
        /// </summary>
        public class TerminalHttpInStoreFrontendService : HttpInStoreFrontendService, ITerminalInStoreFrontendService
        {
                /// <summary>
                /// This logger is passed into every handler's arguments and into each SyratorMapper.
                /// All request logging from this service therefore goes through this one category.
                /// </summary>
                private ILogger _logger;

                /// <summary>
                /// Reads Options.TerminalId on every access instead of caching it, so the answer
                /// follows any later change to Options. A TerminalId of 0 gives false; any other
                /// value, say 12, gives true. None of the methods in this class consult it, and
                /// handlers are built and executed whether it is true or not.
                /// </summary>
                public bool IsTerminalInitialized
                {
                        get { return Options.TerminalId != 0; }
                }

                /// <summary>
                /// The base constructor takes options and exposes them as Options, which every call
                /// later passes to the argument builder. The logger is created once here, with this
                /// type as its category, and is reused by all later calls. The constructor must
                /// therefore complete before any operation can build its arguments.
                /// </summary>
                public TerminalHttpInStoreFrontendService(HttpInStoreFrontendServiceOptions options, ILoggerFactory loggerFactory)
                        : base(options)
                {
                        _logger = loggerFactory.CreateLogger<TerminalHttpInStoreFrontendService>();
                }

                /// <summary>
                /// Every void operation follows this shape: build the arguments, construct the
                /// handler, call Execute and give nothing back. Success is signalled to the caller
                /// only by the absence of an exception.
                /// </summary>
                public void AddAudits(AddAuditsRequest request)
                {
                        new AddAuditsHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// Operations that produce data, like this one, return the handler's Execute result
                /// unchanged; the method adds no mapping or checks of its own.
                /// </summary>
                public AddCustomerResponse AddCustomer(AddCustomerCommand request)
                {
                        return new AddCustomerCommandHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// Adds a future-date order through its own command handler; reads, notifications,
                /// updates and status changes for these orders each go through separate methods
                /// further down.
                /// </summary>
                public void AddFutureDateOrder(AddFutureDateOrderCommand request)
                {
                        new AddFutureDateOrderCommandHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public void AddLoyaltyActivity(AddLoyaltyActivityRequest request)
                {
                        new AddLoyaltyActivityHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// Separate from AddLoyaltyActivity above: it takes a different command type and
                /// handler, so the caller's choice of method decides which handler runs.
                /// </summary>
                public void AddLoyaltyActivityForNewCard(AddLoyaltyActivityForNewCardCommand request)
                {
                        new AddLoyaltyActivityForNewCardCommandHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// The handler's result comes back inside the Response wrapper, so the caller gets
                /// a Response&lt;AddTerminalMessageQueueReply&gt; rather than a bare reply.
                /// </summary>
                public Response<AddTerminalMessageQueueReply> AddTerminalMessageQueue(AddTerminalMessageQueueRequest request)
                {
                        return new AddTerminalMessageQueueHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// BeginSession and EndSession below use unrelated handlers. This class keeps no
                /// session state between them, so any link between the two calls lies outside this
                /// class.
                /// </summary>
                public BeginSessionResult BeginSession(BeginSessionRequest request)
                {
                        return new BeginSessionHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

		/// <summary>
		/// Generic over the request type T, which the compiler infers from the argument's static
		/// type. For example, GetOrCreateAccessKey produces
		/// TerminalRequestHandlerArgs&lt;GetOrCreateAccessKeyRequest&gt;.
		/// RequestHandlerArgsBuilder.BuildArgs is told to create
		/// TerminalRequestHandlerArgs&lt;T&gt; and receives the request, the inherited Options and
		/// _logger. Because the method is protected, derived classes can build handler arguments
		/// the same way.
		/// </summary>
		protected TerminalRequestHandlerArgs<T> BuildTerminalRequestHandlerArgs<T>(T request)
		{
			var terminalRequestHandlerArgs = RequestHandlerArgsBuilder.BuildArgs<TerminalRequestHandlerArgs<T>, T>(request, Options, _logger);
			// A new SyratorMapper is created for every call, so no mapper instance is shared between
			// requests. The assignment has to come after BuildArgs, because the builder returns
			// the arguments object this sets the mapper on.
			terminalRequestHandlerArgs.Mapper = new SyratorMapper(_logger);
			// The object BuildArgs created, now carrying the mapper, is what the caller passes
			// straight into its handler's constructor.
			return terminalRequestHandlerArgs;
		}

                public void ChangeLoadBalanceOverride(ChangeLoadBalanceOverrideRequest request)
                {
                        new ChangeLoadBalanceOverrideHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public void ChargeHouseAccount(ChargeHouseAccountRequest request)
                {
                        new ChargeHouseAccountHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// The method name and the handler name differ. The journal-entry check is served
                /// by GetUnprocessedEventStatusHandler, and its result is returned as the reply.
                /// </summary>
                public CheckJournalEntryForUnprocessedEventsReply CheckJournalEntryForUnprocessedEvents(CheckJournalEntryForUnprocessedEventsRequest request)
                {
                        return new GetUnprocessedEventStatusHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// Takes no parameters, so a new ClearEmployeeSyncStatusRequest is built on each
                /// call to give the handler a typed request. UpdateEmployeeSyncStatus, by contrast,
                /// takes its request from the caller.
                /// </summary>
                public void ClearEmployeeSyncStatus()
                {
                        new ClearEmployeeSyncStatusHandler(BuildTerminalRequestHandlerArgs(new ClearEmployeeSyncStatusRequest())).Execute();
                }

                /// <summary>
                /// ChangesetEventPublishedRequest resolves through the using alias to the type in
                /// Syrator.InStoreFrontendService.Contracts.Settings.
                /// </summary>
                public void ChangesetEventPublished(ChangesetEventPublishedRequest request)
                {
                        new ChangesetEventPublishedHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// Deletion of deposits takes a caller-built request; GetDeposits and UpsertDeposit
                /// cover reads and writes of the same data through their own handlers.
                /// </summary>
                public void DeleteDeposits(DeleteDepositsRequest request)
                {
                        new DeleteDepositsHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public void DeleteLoyaltyActivityForOrder(DeleteLoyaltyActivityForOrderCommand request)
                {
                        new DeleteLoyaltyActivityForOrderCommandHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public void EndSession(EndSessionRequest request)
                {
                        new EndSessionHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// The dictionary of Alert values keyed by int is returned exactly as the handler
                /// produced it; this method neither filters nor reshapes it.
                /// </summary>
                public Dictionary<int, Alert> GetAlertConfiguration(AlertConfigurationRequest request)
                {
                        return new GetAlertConfigurationHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// Unlike GetAwsCredentials, this variant takes a caller-supplied
                /// AssumedAwsCredentialsRequest and uses its own handler type, though both return
                /// AwsCredentials.
                /// </summary>
                public AwsCredentials GetAssumedAwsCredentials(AssumedAwsCredentialsRequest request)
                {
                        return new GetAssumedAwsCredentialsRequestHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public AwsCredentials GetAwsCredentials()
                {
                        // There is no caller input, so Void.Value is passed as the request and T
                        // becomes that Void type. The handler still gets Options, the logger and a
                        // mapper. The type is written out in full because its namespace is not
                        // among the using directives.
                        return new GetAwsCredentialsHandler(BuildTerminalRequestHandlerArgs(InStoreFrontendService.Client.RequestHandlers.Void.Value)).Execute();
                }

                public AwsOverridesConfiguration GetAwsOverridesConfiguration()
                {
                        // Built the same way as GetAwsCredentials, with Void.Value as the request,
                        // but GetAwsOverridesHandler produces the result.
                        return new GetAwsOverridesHandler(BuildTerminalRequestHandlerArgs(InStoreFrontendService.Client.RequestHandlers.Void.Value)).Execute();
                }

                public GetChangesetReply GetChangeset(GetChangesetRequest request)
                {
                        return new GetChangesetHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// GetCustomer and LookupCustomer further down take different request types and run
                /// different handlers, each returning its own reply type.
                /// </summary>
                public GetCustomerReply GetCustomer(GetCustomerRequest request)
                {
                        return new GetCustomerHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// Only the historical orders come from the server call: the handler's result is
                /// wrapped in HistoricalOrders. The loyalty data entries and loyalty awards are
                /// always new instances made with their parameterless constructors, never handler
                /// output. GetLoyaltyAwards has its own handler for award data.
                /// </summary>
                public GetCustomerActivityReply GetCustomerActivity(GetCustomerActivityRequest request)
                {
                    return new GetCustomerActivityReply(
                            new HistoricalOrders(
                                new GetCustomerActivityHandler(BuildTerminalRequestHandlerArgs(request)).Execute()),
                        new Pos.HistoricalLoyaltyDataEntries(),
                        new Pos.LoyaltyAwards());
                }

                public GetCustomerLoyaltyActivitySummaryReply GetCustomerLoyaltyActivitySummary(GetCustomerLoyaltyActivitySummaryRequest request)
                {
                        return new GetCustomerLoyaltyActivityHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public GetDepositsReply GetDeposits(GetDepositsRequest request)
                {
                        return new GetDepositsHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public GetFeatureFlagsReply GetFeatureFlags(GetFeatureFlagsRequest request)
                {
                        return new GetFeatureFlagsHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public GetFullEventsReply GetFullEvents(GetFullEventsRequest request)
                {
                        return new GetFullEventsHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// The handler result is returned directly as Pos.State.Orders, not wrapped in a
                /// reply object as most other reads are.
                /// </summary>
                public Pos.State.Orders GetFutureDateOrders(GetFutureDateOrdersRequest request)
                {
                        return new GetFutureDateOrdersHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public GlobalSettings GetGlobalSettings(GetGlobalSettingsRequest request)
                {
                        return new GetGlobalSettingsHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public GetGroupDomainByLocationReply GetGroupDomainByLocation(GetGroupDomainByLocationRequest request)
                {
                        return new GetGroupDomainByLocationHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// The method name adds ForLocation but the request type is
                /// GetGroupLocationsRequest; the handler GetGroupLocationsForLocationHandler is
                /// what matches the method.
                /// </summary>
                public GetGroupLocationsReply GetGroupLocationsForLocation(GetGroupLocationsRequest request)
                {
                        return new GetGroupLocationsForLocationHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public GetGroupIdReply GetGroupId(GetGroupIdRequest request)
                {
                        return new GetGroupIdHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public GroupSettings GetGroupSettings(GetGroupSettingsRequest request)
                {
                        return new GetGroupSettingsHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public GetHighestSequenceReply GetHighestSequence(GetHighestSequenceRequest request)
                {
                        return new GetHighestSequenceRequestHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// Takes the same GetHighestSequenceRequest as GetHighestSequence but runs
                /// GetHighestSequenceRequestFromSQLServerHandler. The request type does not pick
                /// the handler; the method called does.
                /// </summary>
                public GetHighestSequenceReply GetHighestSequenceFromSQLServer(GetHighestSequenceRequest request)
                {
                        return new GetHighestSequenceRequestFromSQLServerHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public GetHistoricalOrdersReply GetHistoricalOrders(GetHistoricalOrdersRequest request)
                {
                        return new GetHistoricalOrdersHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public GetHouseAccountByNumberReply GetHouseAccountByNumber(GetHouseAccountByNumberRequest request)
                {
                        return new GetHouseAccountByNumberHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// The handler's reply is unwrapped, and only its RequestResult reaches the caller
                /// as Pos.Image. Anything else on the reply is dropped here. GetSound follows the
                /// same pattern.
                /// </summary>
                public Pos.Image GetImage(GetImageRequest request)
                {
                        return new GetImageHandler(BuildTerminalRequestHandlerArgs(request)).Execute().RequestResult;
                }

                public InStoreClientConfiguration GetInStoreClientConfiguration(GetInStoreClientConfigurationRequest request)
                {
                        return new GetInStoreClientConfigurationHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// Returns the IResponse wrapper from the handler, so the caller inspects the
                /// response object to get at GetInStoreSettingsReply.
                /// </summary>
                public IResponse<GetInStoreSettingsReply> GetInStoreSettings(GetInStoreSettingsRequest request)
                {
                        return new GetInStoreSettingsHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public Pos.State.Persistence.JournalEntryList GetJournalEntries(GetJournalEntriesRequest request)
                {
                        return new GetJournalEntriesHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public Pos.State.Data.StateSourceSequences GetJournalEntrySequences(GetJournalEntrySequencesRequest request)
                {
                        return new GetJournalEntrySequencesHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// GetLaborScheduleHandler yields a reply, and this method hands back only its
                /// Schedule. GetLaborScheduleWithModifiedTime runs the same handler with the same
                /// request type and returns the whole reply.
                /// </summary>
                public Pos.LaborScheduleDay GetLaborSchedule(GetLaborScheduleRequest request)
                {
                        return new GetLaborScheduleHandler(BuildTerminalRequestHandlerArgs(request)).Execute().Schedule;
                }

                /// <summary>
                /// Same handler and request as GetLaborSchedule, but nothing is unwrapped, so every
                /// field of GetLaborScheduleReply reaches the caller.
                /// </summary>
                public GetLaborScheduleReply GetLaborScheduleWithModifiedTime(GetLaborScheduleRequest request)
                {
            return new GetLaborScheduleHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
        }

        public LocationSettings GetLocationSettings(GetLocationSettingsRequest request)
                {
                        return new GetLocationSettingsHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// Like GetInStoreSettings, this returns the handler's IResponse wrapper;
                /// UpdateEmployeeSnapshot, by contrast, returns its reply type directly.
                /// </summary>
                public IResponse<GetEmployeeSnapshotReply> GetEmployeeSnapshot(GetEmployeeSnapshotRequest request)
                {
                        return new GetEmployeeSnapshotHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public GetLoyaltyAwardsReply GetLoyaltyAwards(GetLoyaltyAwardsRequest request)
                {
                        return new GetLoyaltyAwardsHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public GetMessagingConfigurationReply GetMessagingConfiguration(GetMessagingConfigurationRequest request)
                {
                        return new GetMessagingConfigurationHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// The plain terminalNumber is wrapped in a new GetOrCreateAccessKeyRequest before
                /// the arguments are built. The handler's byte array is returned as is.
                /// </summary>
                public byte[] GetOrCreateAccessKey(int terminalNumber)
                {
                        return new GetOrCreateAccessKeyHandler(BuildTerminalRequestHandlerArgs(new GetOrCreateAccessKeyRequest(terminalNumber))).Execute();
                }

                public OrderDataFeedConfiguration GetOrderDataFeedConfiguration(OrderDataFeedConfigurationRequest request)
                {
                        return new GetOrderDataFeedConfigurationHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public GetPendingPublishPackagesReply GetPendingPublishPackages(GetPendingPublishPackagesRequest request)
                {
                        return new GetPendingPublishPackagesHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// The method is named for S3 objects but served by GetS3DataHandler; the reply
                /// passes through unchanged.
                /// </summary>
                public GetS3ObjectReply GetS3Object(GetS3ObjectRequest request)
                {
                        return new GetS3DataHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public GetSingleUsePromotionByCodeReply GetSingleUsePromotionByCode(GetSingleUsePromotionByCodeRequest request)
                {
                        return new GetSingleUsePromotionByCodeHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public Pos.State.Labor.Shifts GetShifts(GetShiftsRequest request)
                {
                        return new GetShiftsHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// As with GetImage, only the RequestResult of the handler's reply reaches the
                /// caller, here typed as Pos.Sound.
                /// </summary>
                public Pos.Sound GetSound(GetSoundRequest request)
                {
                        return new GetSoundHandler(BuildTerminalRequestHandlerArgs(request)).Execute().RequestResult;
                }

                public Pos.State.Processing.StateSignature GetStateSignature(GetStateSignatureRequest request)
                {
                        return new GetStateSignatureHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public byte[] GetTerminalEncryptionKey(bool privateKey)
                {
						// This is the only call here that builds its arguments with
						// BuildRequestHandlerArgs instead of BuildTerminalRequestHandlerArgs. As a
						// result, no SyratorMapper is assigned in this method. Switching the builder
						// would change which argument type the handler receives.
						return new GetTerminalEncryptionKeyHandler(BuildRequestHandlerArgs(new GetTerminalEncryptionKeyRequest(privateKey), _logger)).Execute();
						}

                public GetTerminalStatusesReply GetTerminalStatuses(GetTerminalStatusesRequest request)
                {
                        return new GetTerminalStatusesHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public GetValidateNodeSettingsContextReply GetValidateNodeSettingsContext(GetValidateNodeSettingsContextRequest request)
                {
                        return new GetValidateNodeSettingsContextHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// Customer lookup has its own request type, resolved through the alias to
                /// Pos.InStoreClientService.Message, and its own handler, separate from
                /// GetCustomer.
                /// </summary>
                public LookupCustomerReply LookupCustomer(LookupCustomerRequest request)
                {
                        return new LookupCustomerHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public void NotifyFutureDateOrder(NotifyFutureDateOrderCommand request)
                {
                        new NotifyFutureDateOrderCommandHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public OrderIdExistsReply OrderIdExists(OrderIdExistsRequest request)
                {
                        return new OrderIdExistsRequestHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// The interval is the only input and goes into a new PostHeartbeatRequest. Nothing
                /// is returned, so the caller learns of a failure only through an exception.
                /// </summary>
                public void PostHeartbeat(System.TimeSpan heartbeatInterval)
                {
                        new PostHeartbeartHandler(BuildTerminalRequestHandlerArgs(new PostHeartbeatRequest(heartbeatInterval))).Execute();
                }

                /// <summary>
                /// Processes a closed order for loyalty through a command handler. The loyalty
                /// entries for an order are removed by DeleteLoyaltyActivityForOrder, which has a
                /// separate command and handler.
                /// </summary>
                public void ProcessClosedOrderForLoyalty(ProcessClosedOrderForLoyaltyCommand request)
                {
                        new ProcessClosedOrderForLoyaltyCommandHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// The business date is wrapped in a new ProcessEndOfDayRequest, and the handler's
                /// IResponse is returned. UpdateForEndOfDay, in contrast, takes a ready-made
                /// request and returns nothing.
                /// </summary>
                public IResponse ProcessEndOfDay(System.DateTime businessDate)
                {
                        return new ProcessEndOfDayHandler(BuildTerminalRequestHandlerArgs(new ProcessEndOfDayRequest(businessDate))).Execute();
                }

                public void PromoteLocationSettings(PromoteLocationSettingsRequest request)
                {
                        new PromoteLocationSettingsHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public void RedeemLoyaltyAward(RedeemLoyaltyAwardRequest request)
                {
                        new RedeemLoyaltyAwardHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public void RedeemSingleUsePromotionCode(RedeemSingleUsePromotionCodeRequest request)
                {
                        new RedeemSingleUsePromotionCodeHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public void RemoveHouseAccountSale(RemoveHouseAccountSaleRequest request)
                {
                        new RemoveHouseAccountSaleHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public void RemoveLoyaltyActivity(RemoveLoyaltyActivityRequest request)
                {
                        new RemoveLoyaltyActivityHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public void ReplaceCustomerCard(ReplaceCustomerCardRequest request)
                {
                        new ReplaceCustomerCardHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public ReportReply Report(ReportRequest request)
                {
                        // Only ReportType.RegisterLoyaltyRewards is routed. Any other report type
                        // falls out of the switch and throws InvalidOperationException. A null
                        // Criteria throws NullReferenceException before the switch is reached.
                        switch (request.Criteria.ReportType)
                        {
                                // Example: a request whose Criteria.ReportType is
                                // RegisterLoyaltyRewards gets the ReportReply from the loyalty
                                // reward history handler. That handler is built from the whole
                                // ReportRequest, not just its criteria.
                                case ReportType.RegisterLoyaltyRewards:
                                        return new GetCustomerLoyaltyRewardHistoryReportHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                        }
						throw new System.InvalidOperationException("Invalid report criteria type.");
                }

                /// <summary>
                /// Here the caller passes the raw list of error strings rather than a request
                /// object. The list goes into a new ReportCriticalErrorsRequest, and the handler's
                /// reply is returned.
                /// </summary>
                public ReportCriticalErrorsReply ReportCriticalErrors(List<string> errors)
                {
                        return new ReportCriticalErrorsHandler(BuildTerminalRequestHandlerArgs(new ReportCriticalErrorsRequest(errors))).Execute();
                }

                public void ReportMaintenanceServiceError(ReportMaintenanceServiceErrorRequest request)
                {
                        new ReportMaintenanceServiceErrorHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// State errors and maintenance-service errors are reported through separate
                /// request types and handlers, and neither call returns anything to the caller.
                /// </summary>
                public void ReportStateError(ReportStateErrorRequest request)
                {
                        new ReportStateErrorHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public void RushKitchenOrder(RushKitchenOrderRequest request)
                {
                        new RushKitchenOrderHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// The method name says email, but the request is a SendElectronicReceiptCommand
                /// handled by SendElectronicReceiptCommandHandler. SendOrderBumpEmail is a separate
                /// path with its own command.
                /// </summary>
                public void SendEmail(SendElectronicReceiptCommand request)
                {
                        new SendElectronicReceiptCommandHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// SendJournalEvents and SendJournalEventsToSQLServer accept the same
                /// SendJournalEventsCommand and differ only in the handler they build, so the
                /// method chosen decides which handler processes the events.
                /// </summary>
                public void SendJournalEvents(SendJournalEventsCommand request)
                {
                        new SendJournalEventsCommandHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public void SendJournalEventsToSQLServer(SendJournalEventsCommand request)
                {
                        new SendJournalEventsToSQLServerCommandHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public void SendOrderBumpEmail(SendOrderBumpEmailCommand request)
                {
                        new SendOrderBumpEmailCommandHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public void SetLogin(SetLoginCommand request)
                {
                        new SetLoginCommandHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public void SetSequenceStatus(SetSequenceStatusCommand request)
                {
                        new SetSequenceStatusHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public void SubmitAlertNotificationRequest(AlertNotificationRequest request)
                {
                        new SubmitAlertNotificationRequestHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// Publish-package and validate-package responses use separate request and reply
                /// types, all aliased to Pos.InStoreClientService.Message, and each method returns
                /// its handler's reply unchanged.
                /// </summary>
                public SubmitLocationPublishPackageResponseReply SubmitLocationPublishPackageResponse(SubmitLocationPublishPackageResponseRequest request)
                {
                        return new SubmitLocationPublishPackageResponseHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public SubmitLocationValidatePackageResponseReply SubmitLocationValidatePackageResponse(SubmitLocationValidatePackageResponseRequest request)
                {
                        return new SubmitLocationValidatePackageResponseHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// Returns the handler's SynchronizationGroups, whereas SynchronizeState below
                /// takes its own request type and returns nothing.
                /// </summary>
                public SynchronizationGroups SynchronizeData(SynchronizeDataRequest request)
                {
                        return new SynchronizeDataHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public void SynchronizeState(SynchronizeStateRequest request)
                {
                        new SynchronizeStateHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// Counterpart of RedeemSingleUsePromotionCode, with its own request type and
                /// handler; like the redeem call, it returns nothing.
                /// </summary>
                public void UnredeemSingleUsePromotionCode(UnredeemSingleUsePromotionCodeRequest request)
                {
                        new UnredeemSingleUsePromotionCodeHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public void UpdateCustomer(UpdateCustomerRequest request)
                {
                        new UpdateCustomerHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// Employee card and fingerprint updates return the handler's IResponse, while
                /// UpdateEmployeePin returns nothing, so only those two give the caller a response
                /// object to inspect.
                /// </summary>
                public IResponse UpdateEmployeeCard(UpdateEmployeeCardRequest request)
                {
                        return new UpdateEmployeeCardHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public IResponse UpdateEmployeeFingerprint(UpdateEmployeeFingerprintRequest request)
                {
                        return new UpdateEmployeeFingerprintHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public void UpdateEmployeePin(UpdateEmployeePinRequest request)
                {
                        new UpdateEmployeePinHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// Pairs with ClearEmployeeSyncStatus above, which builds its own empty request;
                /// here the caller supplies the request contents.
                /// </summary>
                public void UpdateEmployeeSyncStatus(UpdateEmployeeSyncStatusRequest request)
                {
                        new UpdateEmployeeSyncStatusHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public UpdateEmployeeSnapshotReply UpdateEmployeeSnapshot(UpdateEmployeeSnapshotRequest request)
                {
                        return new UpdateEmployeeSnapshotHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public void UpdateForEndOfDay(UpdateForEndOfDayRequest request)
                {
                        new UpdateForEndOfDayHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// Full updates of a future-date order and status-only changes use different
                /// commands and handlers. AddFutureDateOrder, NotifyFutureDateOrder and
                /// GetFutureDateOrders cover the other operations on these orders.
                /// </summary>
                public void UpdateFutureDateOrder(UpdateFutureDateOrderCommand request)
                {
                        new UpdateFutureDateOrderCommandHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public void UpdateFutureDateOrderStatus(UpdateFutureDateOrderStatusCommand request)
                {
                        new UpdateFutureDateOrderStatusCommandHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// Endpoint connectivity status and general terminal status are updated through
                /// separate requests and handlers. GetTerminalStatuses reads statuses back through
                /// its own handler.
                /// </summary>
                public void UpdateTerminalEndpointConnectivityStatus(UpdateTerminalEndpointConnectivityStatusRequest request)
                {
                        new UpdateTerminalEndpointConnectivityStatusHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                public void UpdateTerminalStatus(UpdateTerminalStatusRequest request)
                {
                        new UpdateTerminalStatusHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }

                /// <summary>
                /// Deposits are written only through this upsert call. DeleteDeposits and
                /// GetDeposits handle removal and reads, each building its own handler the same
                /// way.
                /// </summary>
                public void UpsertDeposit(UpsertDepositRequest request)
                {
                        new UpsertDepositHandler(BuildTerminalRequestHandlerArgs(request)).Execute();
                }
	}
}
