/*
 * Forwards each call of the IPosService interface to the store service. Every method casts its
 * Request member to a ushort message id and wraps the caller's request object in a new
 * RequestData. It then hands both, with the timeout, to the base Proxy's InvokeRequest. Methods
 * that have a reply pass the reply type as InvokeRequest's type argument and return what comes
 * back. Void methods use the overload without a type argument. This part holds no state, so as far
 * as this code goes the calls are independent and may come in any order.
 */
using Syrator.Foundation;
using Syrator.Foundation.Messages;
using System;
using Message = Pos.InStoreClientService.Message;
using Data = Pos.InStoreClientService.Data;

namespace Pos.InStoreClientServiceProxy {

    public partial class PosServiceProxy : Proxy, IPosService {

        #region IPosService Members

        /// <summary>
        /// Every method in this region forwards one request to the store service under its own
        /// message id and blocks for at most timeout milliseconds; the default of ONE_MINUTE is
        /// 60000 ms, one minute. Calls with no reply type still go through InvokeRequest, so they
        /// wait for the same round trip rather than firing and forgetting.
        /// </summary>
        public virtual void AddLoyaltyActivity(Message.AddLoyaltyActivityRequest request, int timeout = ONE_MINUTE) { base.InvokeRequest((ushort)Request.AddLoyaltyActivity, new RequestData(request), timeout); }
        /// <summary>
        /// The reply goes back exactly as InvokeRequest&lt;Message.AddOrderDepositReply&gt; returns
        /// it. This method adds no null check, retry or conversion, so every failure path is
        /// whatever InvokeRequest does.
        /// </summary>
        public Message.AddOrderDepositReply AddOrderDeposit(Message.AddOrderDepositRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest<Message.AddOrderDepositReply>((ushort)Request.AddOrderDeposit, new RequestData(request), timeout);
        /// <summary>
        /// No reply type is named, so the overload without a type argument runs and nothing from
        /// the service reaches the caller.
        /// </summary>
        public void AddOrderToLoyaltyAccount(Message.AddOrderToLoyaltyAccountRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.AddOrderToLoyaltyAccount, new RequestData(request), timeout);
        /// <summary>
        /// The request object goes into a new RequestData without any check here, so a null request
        /// is passed on as it is to the RequestData constructor.
        /// </summary>
        public void AcceptParty(Message.AcceptPartyRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.AcceptParty, new RequestData(request), timeout);
        /// <summary>
        /// The block body and the expression bodies around it make the same single forwarding call;
        /// the braces change nothing about behaviour.
        /// </summary>
        public virtual void AddAudits(Message.AddAuditsRequest request, int timeout = ONE_MINUTE) { base.InvokeRequest((ushort)Request.AddAudits, new RequestData(request), timeout); }
        public void AddLoyaltyCardToCustomer(Message.AddLoyaltyCardToCustomerRequest request, int timeout = ONE_MINUTE) { base.InvokeRequest((ushort)Request.AddLoyaltyCardToCustomer, new RequestData(request), timeout); }
        /// <summary>
        /// AddOrder returns nothing, unlike AddOrderDeposit just above, so a caller gets no data
        /// about the added order from this call.
        /// </summary>
        public void AddOrder(Message.AddOrderRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.AddOrder, new RequestData(request), timeout);
        /// <summary>
        /// AddPartyToWaitList returns a reply, while RemovePartyFromWaitList returns nothing.
        /// Changing either return type also changes the IPosService signature that callers compile
        /// against.
        /// </summary>
        public Message.AddPartyToWaitListReply AddPartyToWaitList(Message.AddPartyToWaitListRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest<Message.AddPartyToWaitListReply>((ushort)Request.AddPartyToWaitList, new RequestData(request), timeout);
        /// <summary>
        /// The message id is Request.AddPreviousDaysKitchenOrder, singular, while the method and
        /// request type are plural. A search for the method name will not find the id.
        /// </summary>
        public void AddPreviousDaysKitchenOrders(Message.AddPreviousDaysKitchenOrdersRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.AddPreviousDaysKitchenOrder, new RequestData(request), timeout);
        /// <summary>
        /// For most calls the method name is also the Request member name, and that one-to-one
        /// match is how a call is traced to its id.
        /// </summary>
        public void AddShift(Message.AddShiftRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.AddShift, new RequestData(request), timeout);
        /// <summary>
        /// The (ushort) cast makes the Request member the 16-bit message id, so ids fall in the
        /// range 0 to 65535.
        /// </summary>
        public Message.AddSurchargeReply AddSurcharge(Message.AddSurchargeRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest<Message.AddSurchargeReply>((ushort)Request.AddSurcharge, new RequestData(request), timeout);
        /// <summary>
        /// Unlike most calls here, the caller never sees the reply object: only its _requestResult
        /// integer is returned, so any other data in AdjustPaymentReply is dropped at this point.
        /// AdjustPaymentReply is named without the Message prefix, so it resolves from the imported
        /// namespaces rather than from the Message alias.
        /// </summary>
        public int AdjustPayment(Message.AdjustPaymentRequest request, int timeout = ONE_MINUTE) { return base.InvokeRequest<AdjustPaymentReply>((ushort)Request.AdjustPayment, new RequestData(request), timeout)._requestResult; }
        /// <summary>
        /// AnswerCall returns nothing. Its request type and message id both share the method's
        /// name.
        /// </summary>
        public void AnswerCall(Message.AnswerCallRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.AnswerCall, new RequestData(request), timeout);
        /// <summary>
        /// ApplyDiscount hands back the whole ApplyDiscountReply, whereas ApplyPayment below keeps
        /// only an integer result.
        /// </summary>
        public Message.ApplyDiscountReply ApplyDiscount(Message.ApplyDiscountRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest<Message.ApplyDiscountReply>((ushort)Request.ApplyDiscount, new RequestData(request), timeout);
        /// <summary>
        /// Like AdjustPayment, only the _requestResult integer of ApplyPaymentReply is handed back.
        /// Changing the return type to the full reply would change the IPosService signature and
        /// every caller that reads an int.
        /// </summary>
        public int ApplyPayment(Message.ApplyPaymentRequest request, int timeout = ONE_MINUTE) { return base.InvokeRequest<ApplyPaymentReply>((ushort)Request.ApplyPayment, new RequestData(request), timeout)._requestResult; }
        /// <summary>
        /// ApplyPromotion, like ApplyDiscount, returns its full reply, while RemovePromotions
        /// returns nothing.
        /// </summary>
        public Message.ApplyPromotionReply ApplyPromotion(Message.ApplyPromotionRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest<Message.ApplyPromotionReply>((ushort)Request.ApplyPromotion, new RequestData(request), timeout);
        /// <summary>
        /// The type argument is also the declared return type, because the value is returned
        /// without any conversion; the two must change together.
        /// </summary>
        public Message.AssignCashDrawerReply AssignCashDrawer(Message.AssignCashDrawerRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest<Message.AssignCashDrawerReply>((ushort)Request.AssignCashDrawer, new RequestData(request), timeout);
        public void AssignCustomer(Message.AssignCustomerRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.AssignCustomer, new RequestData(request), timeout);
        /// <summary>
        /// This block body holds the same single forwarding call as the expression-bodied lines,
        /// and nothing else runs around it.
        /// </summary>
        public void AssignDeliveryOrder(Message.AssignDeliveryOrderRequest request, int timeout = ONE_MINUTE) { base.InvokeRequest((ushort)Request.AssignDeliveryOrder, new RequestData(request), timeout); }
        public void AssignServer(Message.AssignServerRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.AssignServer, new RequestData(request), timeout);
        public void AssignTable(Message.AssignTableRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.AssignTable, new RequestData(request), timeout);
        public void AssociateCharity(Message.AssociateCharityRequest request, int timeout = ONE_MINUTE) { base.InvokeRequest((ushort)Request.AssociateCharity, new RequestData(request), timeout); }
        /// <summary>
        /// AuditOrder reads back a reply, while AddAudits above returns nothing.
        /// </summary>
        public Message.AuditOrderReply AuditOrder(Message.AuditOrderRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest<Message.AuditOrderReply>((ushort)Request.AuditOrder, new RequestData(request), timeout);
        public void AutoSplitOrderBySeat(Message.AutoSplitOrderBySeatRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.AutoSplitOrderBySeat, new RequestData(request), timeout);
        public void BeginRefund(Message.BeginRefundRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.BeginRefund, new RequestData(request), timeout);
        /// <summary>
        /// The reply comes back typed as Data.BeginSessionResult, not a Message reply type, so the
        /// result type here must match what the service sends for the BeginSession id.
        /// </summary>
        public virtual Data.BeginSessionResult BeginSession(Message.BeginSessionRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest<Data.BeginSessionResult>((ushort)Request.BeginSession, new RequestData(request), timeout);
        public void BreakCombo(Message.BreakComboRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.BreakCombo, new RequestData(request), timeout);
        /// <summary>
        /// BumpItem and BumpOrder use separate message ids, and each sends only its own request
        /// type.
        /// </summary>
        public void BumpItem(Message.BumpItemRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.BumpItem, new RequestData(request), timeout);
        public void BumpOrder(Message.BumpOrderRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.BumpOrder, new RequestData(request), timeout);
        public void CancelFutureOrder(Message.CancelFutureOrderRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.CancelFutureOrder, new RequestData(request), timeout);
        public void CancelTransferringParties(Message.CancelTransferringPartiesRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.CancelTransferringParties, new RequestData(request), timeout);
        public void CashDrawerPaidInOut(Message.CashDrawerPaidInOutRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.CashDrawerPaidInOut, new RequestData(request), timeout);
        public void ChangeLane(Message.ChangeLaneRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.ChangeLane, new RequestData(request), timeout);
        public virtual void ChangeLoadBalanceOverride(Message.ChangeLoadBalanceOverrideRequest request, int timeout = ONE_MINUTE) { base.InvokeRequest((ushort)Request.ChangeLoadBalanceOverride, new RequestData(request), timeout); }
        public virtual void ChargeHouseAccount(Message.ChargeHouseAccountRequest request, int timeout = ONE_MINUTE) { base.InvokeRequest((ushort)Request.ChargeHouseAccount, new RequestData(request), timeout); }
        /// <summary>
        /// This and the other virtual members can be overridden by a derived proxy; the non-virtual
        /// ones always go straight to InvokeRequest.
        /// </summary>
        public virtual Message.CheckJournalEntryForUnprocessedEventsReply CheckJournalEntryForUnprocessedEvents(Message.CheckJournalEntryForUnprocessedEventsRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest<Message.CheckJournalEntryForUnprocessedEventsReply>((ushort)Request.CheckJournalEntryForUnprocessedEvents, new RequestData(request), timeout);
        /// <summary>
        /// Checkout and EditCheckout both return nothing and go out under different message ids.
        /// </summary>
        public void Checkout(Message.CheckoutRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.Checkout, new RequestData(request), timeout);
        public void ClearItemNote(Message.ClearItemNoteRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.ClearItemNote, new RequestData(request), timeout);
        public void ClearOrder(Message.ClearOrderRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.ClearOrder, new RequestData(request), timeout);
        public void ClearSelectedItems(Message.ClearSelectedItemsRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.ClearSelectedItems, new RequestData(request), timeout);
        /// <summary>
        /// ClockIn returns a ClockInReply but ClockOut below returns nothing, so no result of
        /// clocking out reaches the caller.
        /// </summary>
        public Message.ClockInReply ClockIn(Message.ClockInRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest<Message.ClockInReply>((ushort)Request.ClockIn, new RequestData(request), timeout);
        public void ClockOut(Message.ClockOutRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.ClockOut, new RequestData(request), timeout);
        public void CloseOrder(Message.CloseOrderRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.CloseOrder, new RequestData(request), timeout);
        public void CloseStations(Message.CloseStationsRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.CloseStations, new RequestData(request), timeout);
        public void CloseTable(Message.CloseTableRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.CloseTable, new RequestData(request), timeout);
        public void CombineOrders(Message.CombineOrdersRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.CombineOrders, new RequestData(request), timeout);
        public void CombineSplitOrderItem(Message.CombineSplitOrderItemRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.CombineSplitOrderItem, new RequestData(request), timeout);
        public void ContactParty(Message.ContactPartyRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.ContactParty, new RequestData(request), timeout);
        public virtual void DeleteDeposits(Message.DeleteDepositsRequest request, int timeout = ONE_MINUTE) { base.InvokeRequest((ushort)Request.DeleteDeposits, new RequestData(request), timeout); }
        public void DeleteShift(Message.DeleteShiftRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.DeleteShift, new RequestData(request), timeout);
        /// <summary>
        /// This is the only call here that builds its own request: the two ids are wrapped in a
        /// DeleteWebContentRequest, which is named without the Message prefix, so callers pass ids
        /// instead of a request object.
        /// </summary>
        public void DeleteWebContent(Guid groupId, Guid webContentId, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.DeleteWebContent, new RequestData(new DeleteWebContentRequest(groupId, webContentId)), timeout);
        public void EditCheckout(Message.EditCheckoutRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.EditCheckout, new RequestData(request), timeout);
        public void EditSentItems(Message.EditSentItemsRequest request, int timeout = ONE_MINUTE) { base.InvokeRequest((ushort)Request.EditSentItems, new RequestData(request), timeout); }
        public void ElectronicReceipt(Message.ElectronicReceiptRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.ElectronicReceipt, new RequestData(request), timeout);
        public void EndBreak(Message.EndBreakRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.EndBreak, new RequestData(request), timeout);
        /// <summary>
        /// EndSession is the void counterpart by name to BeginSession. Nothing about ending the
        /// session is returned through this call.
        /// </summary>
        public virtual void EndSession(Message.EndSessionRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.EndSession, new RequestData(request), timeout);
        /// <summary>
        /// FilterCustomers adds nothing to the request, so the filter is carried entirely inside
        /// the request object.
        /// </summary>
        public Message.FilterCustomersReply FilterCustomers(Message.FilterCustomersRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest<Message.FilterCustomersReply>((ushort)Request.FilterCustomers, new RequestData(request), timeout);
        /// <summary>
        /// FireItem returns nothing, and no reply is read back here.
        /// </summary>
        public void FireItem(Message.FireItemRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest((ushort)Request.FireItem, new RequestData(request), timeout);
        /// <summary>
        /// GetServerStatus takes no request argument and so calls the InvokeRequest overload
        /// without RequestData; only the message id and timeout go out.
        /// </summary>
        public Connectivity.ServerStatus GetServerStatus(int timeout = ONE_MINUTE) => base.InvokeRequest<Connectivity.ServerStatus>((ushort)Request.GetServerStatus, timeout);
        /// <summary>
        /// Like GetServerStatus, this sends no request body, only the message id and timeout.
        /// </summary>
        public DegradedMode.DegradedModeStatus GetDegradedModeStatus(int timeout = ONE_MINUTE) => base.InvokeRequest<DegradedMode.DegradedModeStatus>((ushort)Request.GetDegradedModeStatus, timeout);
        /// <summary>
        /// Each Get* call from here on returns its reply type through the generic overload, with
        /// the request wrapped as usual. Only GetServerStatus and GetDegradedModeStatus above leave
        /// the request out.
        /// </summary>
        public Message.GetBudgetsReply GetBudgets(Message.GetBudgetsRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest<Message.GetBudgetsReply>((ushort)Request.GetBudgets, new RequestData(request), timeout);
        public Message.GetBusinessDayItemSummariesReply GetBusinessDayItemSummaries(Message.GetBusinessDayItemSummariesRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest<Message.GetBusinessDayItemSummariesReply>((ushort)Request.GetBusinessDayItemSummaries, new RequestData(request), timeout);
        public Message.GetBusinessDayOrdersReply GetBusinessDayOrders(Message.GetBusinessDayOrdersRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest<Message.GetBusinessDayOrdersReply>((ushort)Request.GetBusinessDayOrders, new RequestData(request), timeout);
        public Message.GetBusinessDaySummariesReply GetBusinessDaySummaries(Message.GetBusinessDaySummariesRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest<Message.GetBusinessDaySummariesReply>((ushort)Request.GetBusinessDaySummaries, new RequestData(request), timeout);
        public Message.GetBusinessHoursReply GetBusinessHours(Message.GetBusinessHoursRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest<Message.GetBusinessHoursReply>((ushort)Request.GetBusinessHours, new RequestData(request), timeout);
        /// <summary>
        /// GetChangeset is virtual, like the customer and history reads after it, so a derived
        /// proxy can replace this forwarding.
        /// </summary>
        public virtual Message.GetChangesetReply GetChangeset(Message.GetChangesetRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest<Message.GetChangesetReply>((ushort)Request.GetChangeset, new RequestData(request), timeout);
        public virtual Message.GetCustomerReply GetCustomer(Message.GetCustomerRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest<Message.GetCustomerReply>((ushort)Request.GetCustomer, new RequestData(request), timeout);
        public virtual Message.GetCustomerActivityReply GetCustomerActivity(Message.GetCustomerActivityRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest<Message.GetCustomerActivityReply>((ushort)Request.GetCustomerActivity, new RequestData(request), timeout);
        public virtual Message.GetCustomerLoyaltyActivitySummaryReply GetCustomerLoyaltyActivitySummary(Message.GetCustomerLoyaltyActivitySummaryRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest<Message.GetCustomerLoyaltyActivitySummaryReply>((ushort)Request.GetCustomerLoyaltyActivitySummary, new RequestData(request), timeout);
        /// <summary>
        /// Whatever the request holds is forwarded untouched; this method neither reads nor changes
        /// it.
        /// </summary>
        public Message.GetCustomersByLastEditTimeReply GetCustomersByLastEditTime(Message.GetCustomersByLastEditTimeRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest<Message.GetCustomersByLastEditTimeReply>((ushort)Request.GetCustomersByLastEditTime, new RequestData(request), timeout);
        public Message.GetEmployeePayRecordsReply GetEmployeePayRecords(Message.GetEmployeePayRecordsRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest<Message.GetEmployeePayRecordsReply>((ushort)Request.GetEmployeePayRecords, new RequestData(request), timeout);
        /// <summary>
        /// GetHistoricalOrder and GetHistoricalOrders use separate ids and reply types, and only
        /// the plural one is virtual.
        /// </summary>
        public Message.GetHistoricalOrderReply GetHistoricalOrder(Message.GetHistoricalOrderRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest<Message.GetHistoricalOrderReply>((ushort)Request.GetHistoricalOrder, new RequestData(request), timeout);
        public virtual Message.GetHistoricalOrdersReply GetHistoricalOrders(Message.GetHistoricalOrdersRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest<Message.GetHistoricalOrdersReply>((ushort)Request.GetHistoricalOrders, new RequestData(request), timeout);
        /// <summary>
        /// The reply is read as a State.DataSet rather than a Message reply, and the request type
        /// is CurrentStateRequest while the message id is GetCurrentState; both names must be kept
        /// paired when either side changes.
        /// </summary>
        public State.DataSet GetCurrentState(Message.CurrentStateRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest<State.DataSet>((ushort)Request.GetCurrentState, new RequestData(request), timeout);
        /// <summary>
        /// GetDeposits is virtual and GetDepositHistory is not, so only the first can be changed by
        /// a derived proxy. DeleteDeposits is virtual as well.
        /// </summary>
        public virtual Message.GetDepositsReply GetDeposits(Message.GetDepositsRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest<Message.GetDepositsReply>((ushort)Request.GetDeposits, new RequestData(request), timeout);
        public Message.GetDepositHistoryReply GetDepositHistory(Message.GetDepositHistoryRequest request, int timeout = ONE_MINUTE) => base.InvokeRequest<Message.GetDepositHistoryReply>((ushort)Request.GetDepositHistory, new RequestData(request), timeout);
        #endregion

    }

}
