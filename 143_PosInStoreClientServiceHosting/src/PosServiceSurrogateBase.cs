/*
 * Turns each message a terminal sends to the store's POS service into a call and a reply.
 * ProcessRequest keeps the caller's ClientContext, switches on the request id and reads the typed
 * request. Reading also makes that request's location, terminal and employee the current context,
 * which TerminalId and EmployeeId expose to the state. The read request then goes to the
 * RequestProcessor, to the PosHostService for sessions and terminal statuses, or to the POS host
 * callback for settings, status and state. Product exceptions are wrapped into an
 * ExceptionContainer, and the context a request set is always cleared in the finally block. The
 * constructor ties the host data set to this object and forwards every event it applies to the
 * subscribed terminals.
 */
namespace Pos.InStoreClientService.Hosting
{
    using System;
    using Microsoft.Extensions.Logging;
    using Pos.Global.Settings;
    using Pos.InStoreClientService.Data;
    using Pos.InStoreClientService.Hosting.Sessioning;
    using Pos.InStoreClientService.Message;
    using Pos.InStoreClientServiceProxy;
    using Pos.State;
    using Syrator.Foundation;
    using Syrator.Foundation.Messages;
    using Syrator.Foundation.Services;
    using Request = Pos.InStoreClientServiceProxy.Request;

    /// <summary>
    /// The in-store POS service the terminals' PosServiceProxy talks to (Define.ServiceId), hosted as
    /// a surrogate in the host the terminals connect to (the register that hosts its POS service,
    /// PosServiceSurrogate): reads each request the request processor has a method for and hands it
    /// on, answering with its reply; a report's data comes from the register's generator of its type
    /// (ReportingService); any other request, or a report with no generator, is unrecognized. A
    /// failure the processor reports (a business rule's exception) travels back to the terminal as
    /// thrown. While a request is processed, its terminal and employee are the state's context
    /// (DataSet.Context). Each event the host's state applies (PosHostDataSet) is raised to the
    /// location's terminals subscribed to it. The terminals' sessions (begun as each connects) and
    /// statuses are the host's own part (PosHostService); a terminal's synchronization reads the
    /// state, the server status and the global and group settings; the state, the location's
    /// settings, the global settings and the data-center status are the POS host's
    /// (IPosHostCallback), which the derived surrogate is.
    /// </summary>
    public abstract class PosServiceSurrogateBase : Surrogate, IDataSetContext
    {
        /// <summary>
        /// Does the work for most requests; the constructor refuses a null one.
        /// </summary>
        private readonly RequestProcessor _requestProcessor;
        /// <summary>
        /// Kept as given and handed to the base class through GetLoggerFactory.
        /// </summary>
        private readonly ILoggerFactory _loggerFactory;
        /// <summary>
        /// Serves BeginSession, EndSession, GetTerminalStatuses and UpdateTerminalStatus, using the
        /// shared SessionManager.Instance for the sessions.
        /// </summary>
        private readonly IPosHostService _posHostService;

        /// <summary>
        /// Registers under the fixed service id and name that terminals address.
        /// </summary>
        protected PosServiceSurrogateBase(RequestProcessor requestProcessor, ILoggerFactory loggerFactory)
            : base(Define.ServiceId, Define.ServiceName)
        {
            _requestProcessor = requestProcessor ?? throw new ArgumentNullException(nameof(requestProcessor));
            _loggerFactory = loggerFactory;
            // HostCallback casts this object, so a derived class that does not implement
            // IPosHostCallback fails here with InvalidCastException. This happens during
            // construction, before any request arrives.
            _posHostService = new PosHostService(HostCallback, SessionManager.Instance);
            // The host is wired only when the processor's state host is a PosHostDataSet. With any
            // other host, no events are forwarded and PosHost stays unset.
            if (requestProcessor.State.Host is PosHostDataSet host)
            {
                // Lets the host data set reach this surrogate as its POS host.
                host.PosHost = HostCallback;
                // The event's Type is mapped through EventHelper.GetEvent and narrowed to a byte
                // event id. The event is then raised to the event's own LocationId with the event
                // wrapped in EventData.
                host.EventApplied += evt => RaiseEvent((byte)EventHelper.GetEvent(evt.Type), evt.LocationId, new EventData(evt));
            }
        }

        /// <summary>
        /// The environment each terminal's session is handed (the upgrade service's address, which
        /// the reply always carries; feature flags, the frontend service), as the host is given it.
        /// </summary>
        public EnvironmentInfo EnvironmentInfo { get; set; }

        /// <summary>
        /// The store's group settings the terminals synchronize (each takes them when their Version
        /// differs from the one it holds) while the POS host has none (IPosHostCallback.GetGroupSettings):
        /// empty ones until the host is given them.
        /// </summary>
        public GroupSettings GroupSettings { get; set; } = new GroupSettings();

        /// <summary>
        /// The POS host this service asks for the store's state and settings: the surrogate derived from it.
        /// </summary>
        private IPosHostCallback HostCallback => (IPosHostCallback)this;

        /// <summary>
        /// The request processor the requests are handed to, over the store's state.
        /// </summary>
        protected RequestProcessor RequestProcessor => _requestProcessor;

        /// <summary>
        /// Returns the factory from the constructor, which may be null.
        /// </summary>
        protected override ILoggerFactory GetLoggerFactory() => _loggerFactory;

        /// <summary>
        /// Supplies no settings object to the base service.
        /// </summary>
        protected override Syrator.Foundation.Settings LoadSettings() => null;

        /// <summary>
        /// Reads the ambient ClientContext that Read sets, so it is 0 outside request processing or
        /// for a request that is never read.
        /// </summary>
        public int EmployeeId => ClientContext.Current?.EmployeeId ?? 0;

        /// <summary>
        /// Same source as EmployeeId: 0 when no context is current.
        /// </summary>
        public int TerminalId => ClientContext.Current?.TerminalId ?? 0;

        /// <summary>
        /// Reads the request and makes its terminal and employee the current context.
        /// </summary>
        private static T Read<T>(IReader requestData) where T : Pos.InStoreClientService.Message.RequestBase, new()
        {
            // Consumes the request body as T, so every case that reads must name the message type
            // its request id carries.
            var request = requestData.ReadObject<T>();
            // Replaces the current context. ProcessRequest's finally block is what removes it
            // again.
            ClientContext.Set(new ClientContext(request.LocationId, request.TerminalId, request.EmployeeId));
            return request;
        }

        /// <summary>
        /// Runs one request to completion and returns a ReplyData wrapping the result, null when
        /// the operation has no result, or UnrecognizedMessage. Exceptions the filter accepts come
        /// back as an ExceptionContainer, and all other exceptions propagate to the caller.
        /// </summary>
        protected override object ProcessRequest(ushort requestId, IReader requestData)
        {
            // Captured before any Read, so the finally block can tell whether this request changed
            // the context.
            var outerContext = ClientContext.Current;
            try
            {
                // Any id without a case, including values outside the enum, reaches the default
                // branch.
                switch ((Request)requestId)
                {
                    // Operations that return nothing answer with null. Those that produce a value
                    // answer with that value in a ReplyData, except where a case builds a reply
                    // object first.
                    case Request.AcceptParty:
                        _requestProcessor.AcceptParty(Read<AcceptPartyRequest>(requestData));
                        return null;
                    case Request.AddAudits:
                        _requestProcessor.AddAudits(Read<AddAuditsRequest>(requestData));
                        return null;
                    case Request.AddLoyaltyActivity:
                        // Customer and loyalty operations ask the host callback for the in-store
                        // frontend service on each request and pass it along with the request.
                        _requestProcessor.AddLoyaltyActivity(Read<AddLoyaltyActivityRequest>(requestData), HostCallback.GetInStoreFrontendService());
                        return null;
                    case Request.AddOrder:
                        _requestProcessor.AddOrder(Read<AddOrderRequest>(requestData));
                        return null;
                    case Request.AddOrderDeposit:
                        // A deposit added to an order returns a result, so the reply wraps it.
                        return new ReplyData(_requestProcessor.AddOrderDeposit(Read<AddOrderDepositRequest>(requestData)));
                    case Request.AddPartyToWaitList:
                        return new ReplyData(_requestProcessor.AddPartyToWaitList(Read<AddPartyToWaitListRequest>(requestData)));
                    case Request.AddShift:
                        _requestProcessor.AddShift(Read<AddShiftRequest>(requestData));
                        return null;
                    case Request.AddSurcharge:
                        return new ReplyData(_requestProcessor.AddSurcharge(Read<AddSurchargeRequest>(requestData)));
                    case Request.AdjustPayment:
                        return new ReplyData(_requestProcessor.AdjustPayment(Read<AdjustPaymentRequest>(requestData)));
                    case Request.AnswerCall:
                        _requestProcessor.AnswerCall(Read<AnswerCallRequest>(requestData));
                        return null;
                    case Request.ApplyDiscount:
                        return new ReplyData(_requestProcessor.ApplyDiscount(Read<ApplyDiscountRequest>(requestData)));
                    case Request.ApplyPromotion:
                        return new ReplyData(_requestProcessor.ApplyPromotion(Read<ApplyPromotionRequest>(requestData)));
                    case Request.AssignCashDrawer:
                        return new ReplyData(_requestProcessor.AssignCashDrawer(Read<AssignCashDrawerRequest>(requestData)));
                    case Request.AssignCustomer:
                        _requestProcessor.AssignCustomer(Read<AssignCustomerRequest>(requestData));
                        return null;
                    case Request.AssignDeliveryOrder:
                        _requestProcessor.AssignDeliveryOrder(Read<AssignDeliveryOrderRequest>(requestData));
                        return null;
                    case Request.AssignServer:
                        _requestProcessor.AssignServer(Read<AssignServerRequest>(requestData));
                        return null;
                    case Request.AssignTable:
                        _requestProcessor.AssignTable(Read<AssignTableRequest>(requestData));
                        return null;
                    case Request.AssociateCharity:
                        _requestProcessor.AssociateCharity(Read<AssociateCharityRequest>(requestData));
                        return null;
                    case Request.AutoSplitOrderBySeat:
                        _requestProcessor.AutoSplitOrderBySeat(Read<AutoSplitOrderBySeatRequest>(requestData));
                        return null;
                    case Request.BeginRefund:
                        _requestProcessor.BeginRefund(Read<BeginRefundRequest>(requestData));
                        return null;
                    case Request.BeginSession:
                        // Starting a session hands over the current EnvironmentInfo, which may be
                        // null if it was never set. The client id passed is Guid.Empty here, while
                        // EndSession passes the sender's id.
                        return new ReplyData(_posHostService.BeginSession(Read<BeginSessionRequest>(requestData), EnvironmentInfo, Guid.Empty));
                    case Request.CancelFutureOrder:
                        _requestProcessor.CancelFutureOrder(Read<CancelFutureOrderRequest>(requestData));
                        return null;
                    case Request.CancelTransferringParties:
                        _requestProcessor.CancelTransferringParties(Read<CancelTransferringPartiesRequest>(requestData));
                        return null;
                    case Request.CashDrawerPaidInOut:
                        _requestProcessor.CashDrawerPaidInOut(Read<CashDrawerPaidInOutRequest>(requestData));
                        return null;
                    case Request.ChangeLane:
                        _requestProcessor.ChangeLane(Read<ChangeLaneRequest>(requestData));
                        return null;
                    case Request.ChangeLoadBalanceOverride:
                        _requestProcessor.ChangeLoadBalanceOverride(Read<ChangeLoadBalanceOverrideRequest>(requestData));
                        return null;
                    case Request.ChangeOrderLane:
                        _requestProcessor.ChangeOrderLane(Read<ChangeOrderLaneRequest>(requestData));
                        return null;
                    case Request.ChargeHouseAccount:
                        _requestProcessor.ChargeHouseAccount(Read<ChargeHouseAccountRequest>(requestData));
                        return null;
                    case Request.CloseTable:
                        _requestProcessor.CloseTable(Read<CloseTableRequest>(requestData));
                        return null;
                    case Request.DeleteDeposits:
                        _requestProcessor.DeleteDeposits(Read<DeleteDepositsRequest>(requestData));
                        return null;
                    // When the message source is not a connected client, Guid.Empty is passed as
                    // the client id.
                    case Request.EndSession:
                        // The client that sends it, as 019's host knows it by its instance id.
                        _posHostService.EndSession(Read<EndSessionRequest>(requestData), (MessageSource.Current as Syrator.Foundation.Hosting.IClient)?.ConnectedClientId ?? Guid.Empty);
                        return null;
                    case Request.GetChangeset:
                        return new ReplyData(_requestProcessor.GetChangeset(Read<GetChangesetRequest>(requestData)));
                    case Request.GetCustomer:
                        // The frontend service is looked up per request, like the other customer
                        // operations.
                        return new ReplyData(_requestProcessor.GetCustomer(Read<GetCustomerRequest>(requestData), HostCallback.GetInStoreFrontendService()));
                    case Request.GetCustomerActivity:
                        return new ReplyData(_requestProcessor.GetCustomerActivity(Read<GetCustomerActivityRequest>(requestData), HostCallback.GetInStoreFrontendService()));
                    case Request.GetCustomerLoyaltyActivitySummary:
                        return new ReplyData(_requestProcessor.GetCustomerLoyaltyActivitySummary(Read<GetCustomerLoyaltyActivitySummaryRequest>(requestData), HostCallback.GetInStoreFrontendService()));
                    case Request.GetDeposits:
                        return new ReplyData(_requestProcessor.GetDeposits(Read<GetDepositsRequest>(requestData)));
                    case Request.GetEmployeeHoursForWeek:
                        return new ReplyData(_requestProcessor.GetEmployeeHoursForWeek(Read<GetEmployeeHoursForWeekRequest>(requestData)));
                    case Request.GetFile:
                        return new ReplyData(_requestProcessor.GetFile(Read<GetFileRequest>(requestData)));
                    case Request.GetFutureDateOrders:
                        // The future-dated orders come from the host callback and are passed
                        // alongside the request.
                        return new ReplyData(_requestProcessor.GetFutureDateOrders(Read<GetFutureDateOrdersRequest>(requestData), HostCallback.FutureDateOrders));
                    case Request.GetGroupDomainByLocation:
                        return new ReplyData(_requestProcessor.GetGroupDomainByLocation(Read<GetGroupDomainByLocationRequest>(requestData)));
                    case Request.GetGroupLocationsForLocation:
                        return new ReplyData(_requestProcessor.GetGroupLocationsForLocation(Read<Pos.InStoreClientService.Message.GetGroupLocationsRequest>(requestData)));
                    case Request.GetHistoricalOrders:
                        return new ReplyData(_requestProcessor.GetHistoricalOrders(Read<GetHistoricalOrdersRequest>(requestData), HostCallback.GetInStoreFrontendService()));
                    case Request.GetHouseAccountByNumber:
                        return new ReplyData(_requestProcessor.GetHouseAccountByNumber(Read<GetHouseAccountByNumberRequest>(requestData)));
                    case Request.GetImage:
                        return new ReplyData(_requestProcessor.GetImage(Read<GetImageRequest>(requestData)));
                    case Request.GetJournalEntries:
                        return new ReplyData(_requestProcessor.GetJournalEntries(Read<GetJournalEntriesRequest>(requestData)));
                    case Request.GetJournalEntrySequences:
                        return new ReplyData(_requestProcessor.GetJournalEntrySequences(Read<GetJournalEntrySequencesRequest>(requestData)));
                    case Request.GetLaborSchedule:
                        return new ReplyData(_requestProcessor.GetLaborSchedule(Read<GetLaborScheduleRequest>(requestData)));
                    case Request.GetLoyaltyAwards:
                        return new ReplyData(_requestProcessor.GetLoyaltyAwards(Read<GetLoyaltyAwardsRequest>(requestData), HostCallback.GetInStoreFrontendService()));
                    case Request.GetMessagingConfiguration:
                        return new ReplyData(_requestProcessor.GetMessagingConfiguration(Read<GetMessagingConfigurationRequest>(requestData)));
                    case Request.GetPendingPublishPackages:
                        return new ReplyData(_requestProcessor.GetPendingPublishPackages(Read<GetPendingPublishPackagesRequest>(requestData)));
                    case Request.GetSingleUsePromotionByCode:
                        return new ReplyData(_requestProcessor.GetSingleUsePromotionByCode(Read<GetSingleUsePromotionByCodeRequest>(requestData)));
                    case Request.GetSound:
                        return new ReplyData(_requestProcessor.GetSound(Read<GetSoundRequest>(requestData)));
                    case Request.GetStateSignature:
                        return new ReplyData(_requestProcessor.GetStateSignature(Read<GetStateSignatureRequest>(requestData)));
                    case Request.GetTerminalStatuses:
                        // The host service returns bare statuses, and the reply type is built
                        // around them here.
                        return new ReplyData(new GetTerminalStatusesReply(_posHostService.GetTerminalStatuses(Read<GetTerminalStatusesRequest>(requestData))));
                    case Request.GetValidateNodeSettingsContext:
                        return new ReplyData(_requestProcessor.GetValidateNodeSettingsContext(Read<GetValidateNodeSettingsContextRequest>(requestData)));
                    case Request.LockParty:
                        _requestProcessor.LockParty(Read<LockPartyRequest>(requestData));
                        return null;
                    case Request.LookupCustomer:
                        return new ReplyData(_requestProcessor.LookupCustomer(Read<LookupCustomerRequest>(requestData), HostCallback.GetInStoreFrontendService()));
                    case Request.ReceiveFile:
                        _requestProcessor.ReceiveFile(Read<ReceiveFileRequest>(requestData));
                        return null;
                    case Request.RedeemLoyaltyAward:
                        _requestProcessor.RedeemLoyaltyAward(Read<RedeemLoyaltyAwardRequest>(requestData), HostCallback.GetInStoreFrontendService());
                        return null;
                    case Request.RedeemSingleUsePromotionCode:
                        _requestProcessor.RedeemSingleUsePromotionCode(Read<RedeemSingleUsePromotionCodeRequest>(requestData));
                        return null;
                    case Request.RemoveHouseAccountSale:
                        _requestProcessor.RemoveHouseAccountSale(Read<RemoveHouseAccountSaleRequest>(requestData));
                        return null;
                    case Request.RemoveLoyaltyActivity:
                        _requestProcessor.RemoveLoyaltyActivity(Read<RemoveLoyaltyActivityRequest>(requestData), HostCallback.GetInStoreFrontendService());
                        return null;
                    case Request.RemoveOrderDeposits:
                        _requestProcessor.RemoveOrderDeposits(Read<RemoveOrderDepositsRequest>(requestData));
                        return null;
                    case Request.RemovePartyFromWaitList:
                        _requestProcessor.RemovePartyFromWaitList(Read<RemovePartyFromWaitListRequest>(requestData));
                        return null;
                    case Request.RemovePaymentAdjustments:
                        return new ReplyData(_requestProcessor.RemovePaymentAdjustments(Read<RemovePaymentAdjustmentsRequest>(requestData)));
                    case Request.RemovePayments:
                        _requestProcessor.RemovePayments(Read<RemovePaymentsRequest>(requestData));
                        return null;
                    case Request.RemovePromotions:
                        _requestProcessor.RemovePromotions(Read<RemovePromotionsRequest>(requestData));
                        return null;
                    case Request.RemoveSurcharges:
                        _requestProcessor.RemoveSurcharges(Read<RemoveSurchargesRequest>(requestData));
                        return null;
                    case Request.ReopenOrder:
                        _requestProcessor.ReopenOrder(Read<ReopenOrderRequest>(requestData));
                        return null;
                    // The request id and the message type have different names here; the body is
                    // read as CardTransactionProcessedRequest.
                    case Request.ReportCardTransactionProcessed:
                        _requestProcessor.ReportCardTransactionProcessed(Read<CardTransactionProcessedRequest>(requestData));
                        return null;
                    case Request.ReportMaintenanceServiceError:
                        _requestProcessor.ReportMaintenanceServiceError(Read<ReportMaintenanceServiceErrorRequest>(requestData));
                        return null;
                    case Request.ReportStateError:
                        _requestProcessor.ReportStateError(Read<ReportStateErrorRequest>(requestData));
                        return null;
                    case Request.ReverseOrderDeposit:
                        _requestProcessor.ReverseOrderDeposit(Read<ReverseOrderDepositRequest>(requestData));
                        return null;
                    case Request.SaveCardToParty:
                        _requestProcessor.SaveCardToParty(Read<SaveCardToPartyRequest>(requestData));
                        return null;
                    case Request.SaveTab:
                        _requestProcessor.SaveTab(Read<SaveTabRequest>(requestData));
                        return null;
                    case Request.SeatParty:
                        _requestProcessor.SeatParty(Read<SeatPartyRequest>(requestData));
                        return null;
                    case Request.SendParty:
                        _requestProcessor.SendParty(Read<SendPartyRequest>(requestData));
                        return null;
                    case Request.SendReminderEmail:
                        return new ReplyData(_requestProcessor.SendReminderEmail(Read<SendReminderEmailRequest>(requestData)));
                    case Request.SetDeliveryOrder:
                        _requestProcessor.SetDeliveryOrder(Read<SetDeliveryOrderRequest>(requestData));
                        return null;
                    case Request.SetFutureOrder:
                        _requestProcessor.SetFutureOrder(Read<SetFutureOrderRequest>(requestData));
                        return null;
                    case Request.SetFutureOrderParameters:
                        _requestProcessor.SetFutureOrderParameters(Read<SetFutureOrderParametersRequest>(requestData));
                        return null;
                    case Request.SetGuestCount:
                        _requestProcessor.SetGuestCount(Read<SetGuestCountRequest>(requestData));
                        return null;
                    case Request.SetLogin:
                        _requestProcessor.SetLogin(Read<SetLoginRequest>(requestData));
                        return null;
                    case Request.SetOrderDestination:
                        _requestProcessor.SetOrderDestination(Read<SetOrderDestinationRequest>(requestData));
                        return null;
                    case Request.SetPartyContactData:
                        _requestProcessor.SetPartyContactData(Read<SetPartyContactDataRequest>(requestData));
                        return null;
                    case Request.SetSection:
                        _requestProcessor.SetSection(Read<SetSectionRequest>(requestData));
                        return null;
                    case Request.SetTaxExempt:
                        _requestProcessor.SetTaxExempt(Read<SetTaxExemptRequest>(requestData));
                        return null;
                    case Request.SkimCash:
                        _requestProcessor.SkimCash(Read<SkimCashRequest>(requestData));
                        return null;
                    case Request.StartBreak:
                        _requestProcessor.StartBreak(Read<StartBreakRequest>(requestData));
                        return null;
                    case Request.SubmitLocationPublishPackageResponse:
                        return new ReplyData(_requestProcessor.SubmitLocationPublishPackageResponse(Read<SubmitLocationPublishPackageResponseRequest>(requestData)));
                    case Request.SubmitLocationValidatePackageResponse:
                        return new ReplyData(_requestProcessor.SubmitLocationValidatePackageResponse(Read<SubmitLocationValidatePackageResponseRequest>(requestData)));
                    case Request.SynchronizeData:
                        return new ReplyData(_requestProcessor.SynchronizeData(Read<SynchronizeDataRequest>(requestData)));
                    case Request.SynchronizeInStoreTopology:
                        return new ReplyData(_requestProcessor.SynchronizeInStoreTopology(Read<SynchronizeInStoreTopologyRequest>(requestData)));
                    case Request.SynchronizeState:
                        _requestProcessor.SynchronizeState(Read<SynchronizeStateRequest>(requestData));
                        return null;
                    case Request.TransferParties:
                        _requestProcessor.TransferParties(Read<TransferPartiesRequest>(requestData));
                        return null;
                    case Request.UnassignCashDrawer:
                        _requestProcessor.UnassignCashDrawer(Read<UnassignCashDrawerRequest>(requestData));
                        return null;
                    case Request.UnassignCustomer:
                        _requestProcessor.UnassignCustomer(Read<UnassignCustomerRequest>(requestData));
                        return null;
                    case Request.UndoCheckout:
                        _requestProcessor.UndoCheckout(Read<UndoCheckoutRequest>(requestData));
                        return null;
                    case Request.UnredeemSingleUsePromotionCode:
                        _requestProcessor.UnredeemSingleUsePromotionCode(Read<UnredeemSingleUsePromotionCodeRequest>(requestData));
                        return null;
                    case Request.UpdateCallerIdStatus:
                        _requestProcessor.UpdateCallerIdStatus(Read<UpdateCallerIdStatusRequest>(requestData));
                        return null;
                    case Request.UpdateCustomer:
                        _requestProcessor.UpdateCustomer(Read<UpdateCustomerRequest>(requestData), HostCallback.GetInStoreFrontendService());
                        return null;
                    case Request.UpdateForEndOfDay:
                        _requestProcessor.UpdateForEndOfDay(Read<UpdateForEndOfDayRequest>(requestData));
                        return null;
                    case Request.UpdateFutureOrder:
                        _requestProcessor.UpdateFutureOrder(Read<UpdateFutureOrderRequest>(requestData));
                        return null;
                    case Request.UpdateShift:
                        _requestProcessor.UpdateShift(Read<UpdateShiftRequest>(requestData));
                        return null;
                    case Request.UpdateTableStatus:
                        _requestProcessor.UpdateTableStatus(Read<UpdateTableStatusRequest>(requestData));
                        return null;
                    case Request.UpdateTerminalEndpointConnectivityStatus:
                        _requestProcessor.UpdateTerminalEndpointConnectivityStatus(Read<UpdateTerminalEndpointConnectivityStatusRequest>(requestData));
                        return null;
                    case Request.UpdateTerminalStatus:
                        // Terminal status updates go to the host service rather than the request
                        // processor, the same as session start and end.
                        _posHostService.UpdateTerminalStatus(Read<UpdateTerminalStatusRequest>(requestData));
                        return null;
                    case Request.GetServerStatus:
                        // Reads no request body, so the context seen at entry stays current.
                        // Online reflects the host callback's data-center connection at this
                        // moment.
                        return new ReplyData(new Pos.Connectivity.ServerStatus { Online = HostCallback.IsConnectedToDataCenter() });
                    case Request.GetGlobalSettings:
                        // The request's Version goes to the host, which decides what the reply's
                        // settings hold for that version.
                        return new ReplyData(new GetGlobalSettingsReply(HostCallback.GetGlobalSettings(Read<GetGlobalSettingsRequest>(requestData).Version)));
                    case Request.GetGroupSettings:
                        // When the host returns null, the reply carries this object's
                        // GroupSettings instead, which is an empty instance until one is assigned.
                        return new ReplyData(HostCallback.GetGroupSettings(Read<GetGroupSettingsRequest>(requestData).Version) ?? GroupSettings);
                    case Request.GetCurrentState:
                        // The state comes from the host for the request's LocationId.
                        var state = HostCallback.GetCurrentState(Read<CurrentStateRequest>(requestData).LocationId);
                        // The state's LockObject is held while the reply is built around it, so
                        // that step does not interleave with other code that takes the same lock.
                        lock (state.LockObject)
                        {
                            return new ReplyData(state);
                        }
                    case Request.NewOrder:
                        return new ReplyData(_requestProcessor.NewOrder(Read<NewOrderRequest>(requestData)));
                    case Request.OrderItems:
                        return new ReplyData(_requestProcessor.OrderItems(Read<OrderItemsRequest>(requestData)));
                    case Request.SendOrder:
                        _requestProcessor.SendOrder(Read<SendOrderRequest>(requestData));
                        return null;
                    case Request.BumpItem:
                        _requestProcessor.BumpItem(Read<BumpItemRequest>(requestData));
                        return null;
                    case Request.BumpOrder:
                        _requestProcessor.BumpOrder(Read<BumpOrderRequest>(requestData));
                        return null;
                    case Request.CheckJournalEntryForUnprocessedEvents:
                        return new ReplyData(_requestProcessor.CheckJournalEntryForUnprocessedEvents(Read<CheckJournalEntryForUnprocessedEventsRequest>(requestData)));
                    case Request.AddPreviousDaysKitchenOrder:
                        // The request id is singular, while the message type and processor method
                        // are plural.
                        _requestProcessor.AddPreviousDaysKitchenOrders(Read<AddPreviousDaysKitchenOrdersRequest>(requestData));
                        return null;
                    case Request.ApplyPayment:
                        // The payment result is wrapped in ApplyPaymentReply before going into
                        // ReplyData.
                        return new ReplyData(new ApplyPaymentReply(_requestProcessor.ApplyPayment(Read<ApplyPaymentRequest>(requestData))));
                    case Request.BreakCombo:
                        _requestProcessor.BreakCombo(Read<BreakComboRequest>(requestData));
                        return null;
                    case Request.ClearItemNote:
                        _requestProcessor.ClearItemNote(Read<ClearItemNoteRequest>(requestData));
                        return null;
                    case Request.ClearOrder:
                        _requestProcessor.ClearOrder(Read<ClearOrderRequest>(requestData));
                        return null;
                    case Request.ClearSelectedItems:
                        _requestProcessor.ClearSelectedItems(Read<ClearSelectedItemsRequest>(requestData));
                        return null;
                    case Request.CloseOrder:
                        _requestProcessor.CloseOrder(Read<CloseOrderRequest>(requestData));
                        return null;
                    case Request.Checkout:
                        _requestProcessor.Checkout(Read<CheckoutRequest>(requestData));
                        return null;
                    case Request.ClockIn:
                        return new ReplyData(_requestProcessor.ClockIn(Read<ClockInRequest>(requestData)));
                    case Request.ClockOut:
                        _requestProcessor.ClockOut(Read<ClockOutRequest>(requestData));
                        return null;
                    case Request.CloseStations:
                        _requestProcessor.CloseStations(Read<CloseStationsRequest>(requestData));
                        return null;
                    case Request.CombineOrders:
                        _requestProcessor.CombineOrders(Read<CombineOrdersRequest>(requestData));
                        return null;
                    case Request.CombineSplitOrderItem:
                        _requestProcessor.CombineSplitOrderItem(Read<CombineSplitOrderItemRequest>(requestData));
                        return null;
                    case Request.ContactParty:
                        _requestProcessor.ContactParty(Read<ContactPartyRequest>(requestData));
                        return null;
                    case Request.DeleteShift:
                        _requestProcessor.DeleteShift(Read<DeleteShiftRequest>(requestData));
                        return null;
                    case Request.EditCheckout:
                        _requestProcessor.EditCheckout(Read<EditCheckoutRequest>(requestData));
                        return null;
                    case Request.EditSentItems:
                        _requestProcessor.EditSentItems(Read<EditSentItemsRequest>(requestData));
                        return null;
                    case Request.ElectronicReceipt:
                        _requestProcessor.ElectronicReceipt(Read<ElectronicReceiptRequest>(requestData));
                        return null;
                    case Request.EndBreak:
                        _requestProcessor.EndBreak(Read<EndBreakRequest>(requestData));
                        return null;
                    case Request.FireItem:
                        _requestProcessor.FireItem(Read<FireItemRequest>(requestData));
                        return null;
                    case Request.GetEmployeeFingerprint:
                        return new ReplyData(_requestProcessor.GetEmployeeFingerprint(Read<GetEmployeeFingerprintRequest>(requestData)));
                    case Request.GetFeatureFlags:
                        // The sessions begun from now on carry the flags of the host's latest answer.
                        var flags = _requestProcessor.GetFeatureFlags(Read<GetFeatureFlagsRequest>(requestData));
                        // Writes into the shared EnvironmentInfo object, so every later
                        // BeginSession hands these flags on. The reply still returns the
                        // processor's whole answer.
                        EnvironmentInfo.FeatureFlags = flags.FeatureFlags;
                        return new ReplyData(flags);
                    case Request.HangupCall:
                        _requestProcessor.HangupCall(Read<HangupCallRequest>(requestData));
                        return null;
                    case Request.HoldCall:
                        _requestProcessor.HoldCall(Read<HoldCallRequest>(requestData));
                        return null;
                    case Request.HoldItems:
                        _requestProcessor.HoldItems(Read<HoldItemsRequest>(requestData));
                        return null;
                    case Request.Login:
                        // Passes the processor's own GetLoggedInTerminalId method as a delegate
                        // along with the request.
                        return new ReplyData(_requestProcessor.Login(Read<LoginRequest>(requestData), _requestProcessor.GetLoggedInTerminalId));
                    case Request.LogOut:
                        _requestProcessor.Logout(Read<LogoutRequest>(requestData));
                        return null;
                    case Request.MakeCashDrawerPublic:
                        _requestProcessor.MakeCashDrawerPublic(Read<MakeCashDrawerPublicRequest>(requestData));
                        return null;
                    case Request.MakeCombo:
                        _requestProcessor.MakeCombo(Read<MakeComboRequest>(requestData));
                        return null;
                    case Request.ModifyOrderAdditionalData:
                        _requestProcessor.ModifyOrderAdditionalData(Read<ModifyOrderAdditionalDataRequest>(requestData));
                        return null;
                    case Request.ModifyOrderItem:
                        _requestProcessor.ModifyOrderItem(Read<ModifyOrderItemRequest>(requestData));
                        return null;
                    case Request.MoveItems:
                        _requestProcessor.MoveItems(Read<MoveItemsRequest>(requestData));
                        return null;
                    case Request.MoveParty:
                        _requestProcessor.MoveParty(Read<MovePartyRequest>(requestData));
                        return null;
                    case Request.NameOrder:
                        _requestProcessor.NameOrder(Read<NameOrderRequest>(requestData));
                        return null;
                    case Request.NameParty:
                        _requestProcessor.NameParty(Read<NamePartyRequest>(requestData));
                        return null;
                    case Request.NewCustomer:
                        return new ReplyData(_requestProcessor.NewCustomer(Read<NewCustomerRequest>(requestData)));
                    case Request.NewParty:
                        return new ReplyData(_requestProcessor.NewParty(Read<NewPartyRequest>(requestData)));
                    case Request.NewTab:
                        return new ReplyData(_requestProcessor.NewTab(Read<NewTabRequest>(requestData)));
                    case Request.OpenCashDrawer:
                        _requestProcessor.OpenCashDrawer(Read<OpenCashDrawerRequest>(requestData));
                        return null;
                    case Request.OpenStations:
                        _requestProcessor.OpenStations(Read<OpenStationsRequest>(requestData));
                        return null;
                    case Request.OpenTable:
                        return new ReplyData(_requestProcessor.OpenTable(Read<OpenTableRequest>(requestData)));
                    case Request.OrderCombo:
                        return new ReplyData(_requestProcessor.OrderCombo(Read<OrderComboRequest>(requestData)));
                    case Request.OrderGiftCard:
                        return new ReplyData(_requestProcessor.OrderGiftCard(Read<OrderGiftCardRequest>(requestData)));
                    case Request.OrderModifiers:
                        return new ReplyData(_requestProcessor.OrderModifiers(Read<OrderModifiersRequest>(requestData)));
                    case Request.OverrideOrderConfirmationDisplay:
                        _requestProcessor.OverrideOrderConfirmationDisplay(Read<OverrideOrderConfirmationDisplayRequest>(requestData));
                        return null;
                    case Request.PrintOrder:
                        _requestProcessor.PrintOrder(Read<PrintOrderRequest>(requestData));
                        return null;
                    case Request.ProcessFutureDateOrder:
                        _requestProcessor.ProcessFutureDateOrder(Read<ProcessFutureDateOrderRequest>(requestData));
                        return null;
                    case Request.ReassignCashDrawer:
                        _requestProcessor.ReassignCashDrawer(Read<ReassignCashDrawerRequest>(requestData));
                        return null;
                    case Request.RecallKitchenOrder:
                        _requestProcessor.RecallKitchenOrder(Read<RecallKitchenOrderRequest>(requestData));
                        return null;
                    case Request.ReleaseItems:
                        _requestProcessor.ReleaseItems(Read<ReleaseItemsRequest>(requestData));
                        return null;
                    case Request.RemoveDiscounts:
                        _requestProcessor.RemoveDiscounts(Read<RemoveDiscountsRequest>(requestData));
                        return null;
                    case Request.RemoveDonations:
                        _requestProcessor.RemoveDonations(Read<RemoveDonationsRequest>(requestData));
                        return null;
                    case Request.RemoveItems:
                        _requestProcessor.RemoveItems(Read<RemoveItemsRequest>(requestData));
                        return null;
                    case Request.RemoveModifiers:
                        return new ReplyData(_requestProcessor.RemoveModifiers(Read<RemoveModifiersRequest>(requestData)));
                    case Request.RepeatCombos:
                        _requestProcessor.RepeatCombos(Read<RepeatCombosRequest>(requestData));
                        return null;
                    case Request.RepeatItems:
                        _requestProcessor.RepeatItems(Read<RepeatItemsRequest>(requestData));
                        return null;
                    case Request.ReplaceItem:
                        _requestProcessor.ReplaceItem(Read<ReplaceItemRequest>(requestData));
                        return null;
                    case Request.Report:
                        // The generators read the terminal's state: on the register that hosts the service, the store's.
                        var report = Pos.Register.Service.ReportingService.GenerateReport(Read<ReportRequest>(requestData).Criteria);
                        // A null report means no generator exists for the criteria, so
                        // UnrecognizedMessage is returned. The cast gives the two branches of the
                        // conditional a common type.
                        return report == null ? new UnrecognizedMessage() : (object)new ReplyData(new ReportReply(report));
                    case Request.RePrintOrderChit:
                        _requestProcessor.RePrintOrderChit(Read<RePrintOrderChitRequest>(requestData));
                        return null;
                    case Request.RerouteKitchenDisplay:
                        _requestProcessor.RerouteKitchenDisplay(Read<RerouteKitchenDisplayRequest>(requestData));
                        return null;
                    case Request.RerouteKitchenQueue:
                        _requestProcessor.RerouteKitchenQueue(Read<RerouteKitchenQueueRequest>(requestData));
                        return null;
                    case Request.ReroutePrinter:
                        _requestProcessor.ReroutePrinter(Read<ReroutePrinterRequest>(requestData));
                        return null;
                    case Request.ReroutePrintJob:
                        return new ReplyData(_requestProcessor.ReroutePrintJob(Read<ReroutePrintJobRequest>(requestData)));
                    case Request.RushKitchenOrder:
                        _requestProcessor.RushKitchenOrder(Read<RushKitchenOrderRequest>(requestData));
                        return null;
                    case Request.SaveManualSortOrder:
                        // The request id omits "Expo", but the message and method carry it.
                        _requestProcessor.SaveManualExpoSortOrder(Read<SaveManualExpoSortOrderRequest>(requestData));
                        return null;
                    case Request.SendOrderItems:
                        _requestProcessor.SendOrderItems(Read<SendOrderItemsRequest>(requestData));
                        return null;
                    case Request.SendWithDestination:
                        _requestProcessor.SendWithDestination(Read<SendWithDestinationRequest>(requestData));
                        return null;
                    case Request.SetItemNote:
                        _requestProcessor.SetItemNote(Read<SetItemNoteRequest>(requestData));
                        return null;
                    case Request.SplitOrderItem:
                        _requestProcessor.SplitOrderItem(Read<SplitOrderItemRequest>(requestData));
                        return null;
                    case Request.SubstituteComboComponent:
                        _requestProcessor.SubstituteComboComponent(Read<SubstituteComboComponentRequest>(requestData));
                        return null;
                    case Request.TransferItems:
                        _requestProcessor.TransferItems(Read<TransferItemsRequest>(requestData));
                        return null;
                    case Request.UnBumpItem:
                        _requestProcessor.UnBumpItem(Read<UnBumpItemRequest>(requestData));
                        return null;
                    case Request.UpdateItemAvailability:
                        _requestProcessor.UpdateItemAvailability(Read<UpdateItemAvailabilityRequest>(requestData));
                        return null;
                    case Request.UpsertDeposit:
                        _requestProcessor.UpsertDeposit(Read<UpsertDepositRequest>(requestData));
                        return null;
                    case Request.VoidItems:
                        _requestProcessor.VoidItems(Read<VoidItemsRequest>(requestData));
                        return null;
                    case Request.SetEmployeeCredential:
                        _requestProcessor.SetEmployeeCredential(Read<SetEmployeeCredentialRequest>(requestData));
                        return null;
                    case Request.SaveFingerprintConsent:
                        _requestProcessor.SaveFingerprintConsent(Read<SaveFingerprintConsentRequest>(requestData));
                        return null;
                    case Request.GetFrontendServiceSecurityToken:
                        // The request is read only to consume its body and set its context; the
                        // token does not depend on any of its fields.
                        Read<GetFrontendServiceSecurityTokenRequest>(requestData);
                        // A null token from the host becomes an empty string, so the reply always
                        // carries a string.
                        return new ReplyData(new GetFrontendServiceSecurityTokenReply(HostCallback.GetFrontendServiceSecurityToken() ?? string.Empty));
                    default:
                        // Also answers any request id the enum defines but this switch has no case
                        // for.
                        return new UnrecognizedMessage();
                }
            }
            // The product's own exceptions, those of the state's rules too (OrderPromotionNotFound,
            // InvalidKitchenQueue, ...), which the terminal's client interface shows, where the terminal
            // can make them again (a parameterless constructor); not the runtime's.
            catch (Exception exception) when (exception is ISerialize || exception is Pos.Exceptions.PosException || (exception.GetType().Namespace?.StartsWith("Pos.") == true && exception.GetType().GetConstructor(Type.EmptyTypes) != null))
            {
                // The filter decides which exceptions get here. A PosException or an ISerialize
                // type always does. An exception in a "Pos." namespace does only with a
                // parameterless constructor, so a Pos type with only a message constructor
                // propagates. An exception in the global namespace has a null Namespace, which
                // fails the test. An InvalidOperationException never matches.
                return new ExceptionContainer(exception);
            }
            finally
            {
                // Read replaced the context, so it is cleared even when an exception escapes. When
                // no Read ran, as for GetServerStatus, or the same context object is still
                // current, nothing changes.
                if (ClientContext.Current != outerContext)
                {
                    // Clears the context rather than setting back the one captured at entry.
                    ClientContext.Clear();
                }
            }
        }
    }
}
