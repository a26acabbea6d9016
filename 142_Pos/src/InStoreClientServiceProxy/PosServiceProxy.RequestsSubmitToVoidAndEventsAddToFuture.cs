/*
 * Gives callers of the POS service a typed, call-and-wait surface over the messaging inherited
 * from Proxy. Each request method wraps its argument in a RequestData and tags it with a ushort
 * code from the Request enum. It then hands both to InvokeRequest with a timeout that defaults to
 * ONE_MINUTE, and either returns nothing or returns the reply typed by the generic argument. Each
 * event keeps its handlers in a private delegate field. Through SubscribeEvent and a byte code
 * from the Event enum, it asks for the event when the first handler is attached and cancels the
 * request when the last one is removed. In this code the field's null state is the only marker of
 * whether a subscription was requested, so every accessor depends on the order of its null check
 * and its delegate combine or remove.
 */
namespace Pos.InStoreClientServiceProxy
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using Syrator.Foundation;
	using Syrator.Foundation.Messages;
	using Pos.InStoreClientService;
	using Pos.InStoreClientService.Message;
	using Pos.InStoreClientService.Message;
	using Pos.Synchronization;


	/// <summary>
	/// PosService Proxy
	/// </summary>
	public partial class PosServiceProxy : Proxy, IPosService, IDisposable
	{
		/// <summary>
		/// Typed form of a request: the request object is wrapped as given, and InvokeRequest is
		/// asked for a SubmitLocationPublishPackageResponseReply, which is returned unchanged. The
		/// ushort cast of Request.SubmitLocationPublishPackageResponse is the code sent with the
		/// data. Renaming this method changes nothing in what is sent, but changing that enum
		/// member does.
		/// </summary>
		public virtual SubmitLocationPublishPackageResponseReply SubmitLocationPublishPackageResponse(SubmitLocationPublishPackageResponseRequest request, int timeout = ONE_MINUTE) 
		{
			// A new RequestData is built on every call. The method makes no null or content checks
			// of its own, so whatever the request holds is passed straight on.
			var requestData = new RequestData(request);
			// The timeout is passed through untouched. ONE_MINUTE applies only when the caller
			// omits the argument, so an explicit value, including zero or a negative one, reaches
			// InvokeRequest as given.
			return InvokeRequest<SubmitLocationPublishPackageResponseReply>((ushort)Request.SubmitLocationPublishPackageResponse, requestData, timeout);
		}
		/// <summary>
		/// Same shape as the publish variant above, but keyed by
		/// Request.SubmitLocationValidatePackageResponse and typed to its own reply class.
		/// </summary>
		public virtual SubmitLocationValidatePackageResponseReply SubmitLocationValidatePackageResponse(SubmitLocationValidatePackageResponseRequest request, int timeout = ONE_MINUTE) 
		{
			var requestData = new RequestData(request);
			return InvokeRequest<SubmitLocationValidatePackageResponseReply>((ushort)Request.SubmitLocationValidatePackageResponse, requestData, timeout);
		}
		/// <summary>
		/// Uses the non-generic InvokeRequest overload, so no reply object reaches the caller.
		/// Whatever InvokeRequest does on a failure or timeout is the only signal that comes back.
		/// </summary>
		public void SubstituteComboComponent(SubstituteComboComponentRequest request, int timeout = ONE_MINUTE) 
		{
			var requestData = new RequestData(request);
			InvokeRequest((ushort)Request.SubstituteComboComponent, requestData, timeout);
		}
		/// <summary>
		/// The reply type is SynchronizationGroups from Pos.Synchronization rather than a Reply
		/// message class. The deserialized answer is handed to the caller directly as that type.
		/// </summary>
		public virtual SynchronizationGroups SynchronizeData(SynchronizeDataRequest request, int timeout = ONE_MINUTE) 
		{
			var requestData = new RequestData(request);
			return InvokeRequest<SynchronizationGroups>((ushort)Request.SynchronizeData, requestData, timeout);
		}
		/// <summary>
		/// Not virtual, unlike SynchronizeData just above, so a subclass cannot intercept this call
		/// the way it can the virtual ones.
		/// </summary>
		public SynchronizeLocalNonStateDataReply SynchronizeLocalNonStateData(SynchronizeLocalNonStateDataRequest request, int timeout = ONE_MINUTE) 
		{
			var requestData = new RequestData(request);
			return InvokeRequest<SynchronizeLocalNonStateDataReply>((ushort)Request.SynchronizeLocalNonStateData, requestData, timeout);
		}
		/// <summary>
		/// Void and virtual: a subclass may override it, and the base version returns only after
		/// InvokeRequest returns.
		/// </summary>
		public virtual void SynchronizeState(SynchronizeStateRequest request, int timeout = ONE_MINUTE) 
		{
			var requestData = new RequestData(request);
			InvokeRequest((ushort)Request.SynchronizeState, requestData, timeout);
		}
		/// <summary>
		/// The request class is named TogglePaidExpoSequenceRequest while the code is
		/// Request.TogglePaidExpoSequencing. The code is what selects the operation, whatever the
		/// class is called.
		/// </summary>
		public void TogglePaidExpoSequencing(TogglePaidExpoSequenceRequest request, int timeout = ONE_MINUTE) 
		{
			var requestData = new RequestData(request);
			InvokeRequest((ushort)Request.TogglePaidExpoSequencing, requestData, timeout);
		}
		public void TransferItems(TransferItemsRequest request, int timeout = ONE_MINUTE) 
		{
			var requestData = new RequestData(request);
			InvokeRequest((ushort)Request.TransferItems, requestData, timeout);
		}
		/// <summary>
		/// TransferParties only sends the request. CancelTransferParties further down is a separate
		/// event with its own subscription code, and attaching to it is not tied to this call.
		/// </summary>
		public void TransferParties(TransferPartiesRequest request, int timeout = ONE_MINUTE) 
		{
			var requestData = new RequestData(request);
			InvokeRequest((ushort)Request.TransferParties, requestData, timeout);
		}
		public void UnassignCashDrawer(UnassignCashDrawerRequest request, int timeout = ONE_MINUTE) 
		{
			var requestData = new RequestData(request);
			InvokeRequest((ushort)Request.UnassignCashDrawer, requestData, timeout);
		}
		public void UnassignCustomer(UnassignCustomerRequest request, int timeout = ONE_MINUTE) 
		{
			var requestData = new RequestData(request);
			InvokeRequest((ushort)Request.UnassignCustomer, requestData, timeout);
		}
		public void UnBumpItem(UnBumpItemRequest request, int timeout = ONE_MINUTE) 
		{
			var requestData = new RequestData(request);
			InvokeRequest((ushort)Request.UnBumpItem, requestData, timeout);
		}
		/// <summary>
		/// UndoCheckout is a plain void request. The CheckoutUndone event below is subscribed
		/// independently, so a caller that wants it must attach a handler itself.
		/// </summary>
		public void UndoCheckout(UndoCheckoutRequest request, int timeout = ONE_MINUTE) 
		{
			var requestData = new RequestData(request);
			InvokeRequest((ushort)Request.UndoCheckout, requestData, timeout);
		}
		/// <summary>
		/// Virtual like several others here; which methods are virtual varies member by member, so
		/// check before assuming a method can be overridden.
		/// </summary>
		public virtual void UnredeemSingleUsePromotionCode(UnredeemSingleUsePromotionCodeRequest request, int timeout = ONE_MINUTE) 
		{
			var requestData = new RequestData(request);
			InvokeRequest((ushort)Request.UnredeemSingleUsePromotionCode, requestData, timeout);
		}
		public virtual void UpdateCustomer(UpdateCustomerRequest request, int timeout = ONE_MINUTE) 
		{
			var requestData = new RequestData(request);
			InvokeRequest((ushort)Request.UpdateCustomer, requestData, timeout);
		}
		public virtual void UpsertDeposit(UpsertDepositRequest request, int timeout = ONE_MINUTE) 
		{
			var requestData = new RequestData(request);
			InvokeRequest((ushort)Request.UpsertDeposit, requestData, timeout);
		}
		/// <summary>
		/// Unlike the other request methods, this one takes raw arguments and builds the
		/// UpsertSurveyRequest itself. It hands back only a Guid rather than a reply object.
		/// </summary>
		public Guid UpsertSurvey(Guid groupId, SurveyResponse surveyResponse, int timeout = ONE_MINUTE) 
		{
			// groupId and surveyResponse go into the request constructor unchecked; an empty Guid
			// or a null response is passed on as is.
			var requestData = new RequestData(new UpsertSurveyRequest(groupId, surveyResponse));
			// _requestResult is read straight off the typed reply, so the caller gets that Guid
			// and never sees the rest of UpsertSurveyReply. If InvokeRequest returned null here,
			// this member access would throw NullReferenceException.
			return InvokeRequest<UpsertSurveyReply>((ushort)Request.UpsertSurvey, requestData, timeout)._requestResult;
		}
		public void UpdateCallerIdStatus(UpdateCallerIdStatusRequest request, int timeout = ONE_MINUTE) 
		{
			var requestData = new RequestData(request);
			InvokeRequest((ushort)Request.UpdateCallerIdStatus, requestData, timeout);
		}
		/// <summary>
		/// End-of-day update request. The EodBegun and EodCompleted events below are subscribed
		/// separately from this call.
		/// </summary>
		public virtual void UpdateForEndOfDay(UpdateForEndOfDayRequest request, int timeout = ONE_MINUTE) 
		{
			var requestData = new RequestData(request);
			InvokeRequest((ushort)Request.UpdateForEndOfDay, requestData, timeout);
		}
		public void UpdateGroupLocation(UpdateGroupLocationRequest request, int timeout = ONE_MINUTE) 
		{
			var requestData = new RequestData(request);
			InvokeRequest((ushort)Request.UpdateGroupLocation, requestData, timeout);
		}
		public void UpdateHouseAccount(UpdateHouseAccountRequest request, int timeout = ONE_MINUTE) 
		{
			var requestData = new RequestData(request);
			InvokeRequest((ushort)Request.UpdateHouseAccount, requestData, timeout);
		}
		public void UpdateShift(UpdateShiftRequest request, int timeout = ONE_MINUTE) 
		{
			var requestData = new RequestData(request);
			InvokeRequest((ushort)Request.UpdateShift, requestData, timeout);
		}
		public void UpdateTableStatus(UpdateTableStatusRequest request, int timeout = ONE_MINUTE) 
		{
			var requestData = new RequestData(request);
			InvokeRequest((ushort)Request.UpdateTableStatus, requestData, timeout);
		}
		/// <summary>
		/// Both terminal-status methods are virtual. Each sends its own code, so updating endpoint
		/// connectivity does not also send UpdateTerminalStatus.
		/// </summary>
		public virtual void UpdateTerminalEndpointConnectivityStatus(UpdateTerminalEndpointConnectivityStatusRequest request, int timeout = ONE_MINUTE) 
		{
			var requestData = new RequestData(request);
			InvokeRequest((ushort)Request.UpdateTerminalEndpointConnectivityStatus, requestData, timeout);
		}
		public virtual void UpdateTerminalStatus(UpdateTerminalStatusRequest request, int timeout = ONE_MINUTE) 
		{
			var requestData = new RequestData(request);
			InvokeRequest((ushort)Request.UpdateTerminalStatus, requestData, timeout);
		}
		/// <summary>
		/// UpdateFutureOrder sends one request. The future-order events at the end of the class
		/// each need their own handler attached to be subscribed.
		/// </summary>
		public void UpdateFutureOrder(UpdateFutureOrderRequest request, int timeout = ONE_MINUTE) 
		{
			var requestData = new RequestData(request);
			InvokeRequest((ushort)Request.UpdateFutureOrder, requestData, timeout);
		}
		public void UpdateItemAvailability(UpdateItemAvailabilityRequest request, int timeout = ONE_MINUTE) 
		{
			var requestData = new RequestData(request);
			InvokeRequest((ushort)Request.UpdateItemAvailability, requestData, timeout);
		}
		/// <summary>
		/// Items are voided through this single request type. No event subscription is made here;
		/// only the event accessors call SubscribeEvent.
		/// </summary>
		public void VoidItems(VoidItemsRequest request, int timeout = ONE_MINUTE) 
		{
			var requestData = new RequestData(request);
			InvokeRequest((ushort)Request.VoidItems, requestData, timeout);
		}
		public void SkimCash(SkimCashRequest request, int timeout = ONE_MINUTE) 
		{
			var requestData = new RequestData(request);
			InvokeRequest((ushort)Request.SkimCash, requestData, timeout);
		}
		public void RePrintOrderChit(RePrintOrderChitRequest request, int timeout = ONE_MINUTE) 
		{
			var requestData = new RequestData(request);
			InvokeRequest((ushort)Request.RePrintOrderChit, requestData, timeout);
		}
		public void SaveManualExpoSortOrder(SaveManualExpoSortOrderRequest request, int timeout = ONE_MINUTE) 
		{
			var requestData = new RequestData(request);
			// The code sent is Request.SaveManualSortOrder, which is worded differently from this
			// method's name. Searching the Request enum for SaveManualExpoSortOrder will not find
			// the member used.
			InvokeRequest((ushort)Request.SaveManualSortOrder, requestData, timeout);
		}
		public void ChangeOrderLane(ChangeOrderLaneRequest request, int timeout = ONE_MINUTE) 
		{
			var requestData = new RequestData(request);
			// Request.ChangeOrderLane is the outbound request. ChangedOrderLane further down is an
			// event with its own Event code and its own subscription.
			InvokeRequest((ushort)Request.ChangeOrderLane, requestData, timeout);
		}

		/// <summary>
		/// The field name differs from the event name. The event id sent to the server is
		/// Event.AddPreviousDaysKitchenOrders, matching the field and not the event name.
		/// </summary>
		private AddPreviousDaysKitchenOrdersDelegate _addPreviousDaysKitchenOrders;
		/// <summary>
		/// Uses custom accessors rather than a field-like event so that attaching and detaching
		/// drive a subscription through SubscribeEvent. Trace it with handlers A and B. Adding A
		/// finds the field null, subscribes, then stores A. Adding B sees a non-null field and only
		/// combines. Removing A leaves B, so nothing is sent. Removing B leaves null, so the
		/// unsubscribe is sent. Every event in this class follows this same sequence.
		/// </summary>
		public event AddPreviousDaysKitchenOrdersDelegate AddKitchenOrders
		{
			add
			{
				// The null check runs before the combine so that subscribing happens once, on the
				// change from zero handlers to one. If SubscribeEvent throws, the handler is never
				// stored and the field stays null.
				if (_addPreviousDaysKitchenOrders == null) SubscribeEvent((byte)Event.AddPreviousDaysKitchenOrders, true);
				// Adding the same handler twice stores it twice, and only the first add sends a
				// subscribe.
				_addPreviousDaysKitchenOrders += value;
			}
			remove
			{
				// Delegate removal drops the last matching occurrence only. Removing a handler
				// that was never added leaves the field as it was.
				_addPreviousDaysKitchenOrders -= value;
				// Checked after the removal so the unsubscribe is sent only when the list becomes
				// empty. If the field was already null, for example when remove is called with
				// nothing attached, this sends another unsubscribe anyway.
				if (_addPreviousDaysKitchenOrders == null) SubscribeEvent((byte)Event.AddPreviousDaysKitchenOrders, false);
			}
		}

		/// <summary>
		/// This follows the same pattern as AddKitchenOrders. The field name and the id sent
		/// (Event.AddPreviousDaysRegisterOrders) refer to previous days' orders.
		/// </summary>
		private AddPreviousDaysRegisterOrdersDelegate _addPreviousDaysRegisterOrders;
		/// <summary>
		/// Attaching to AddRegisterOrders subscribes Event.AddPreviousDaysRegisterOrders, so code
		/// that searches for the public name will not find the code it uses.
		/// </summary>
		public event AddPreviousDaysRegisterOrdersDelegate AddRegisterOrders
		{
			add
			{
				// Event codes are cast to byte while request codes are cast to ushort. An Event
				// value above 255 would wrap in an unchecked cast and subscribe a different code.
				if (_addPreviousDaysRegisterOrders == null) SubscribeEvent((byte)Event.AddPreviousDaysRegisterOrders, true);
				_addPreviousDaysRegisterOrders += value;
			}
			remove
			{
				_addPreviousDaysRegisterOrders -= value;
				if (_addPreviousDaysRegisterOrders == null) SubscribeEvent((byte)Event.AddPreviousDaysRegisterOrders, false);
			}
		}

		private BegunRefundDelegate _begunRefund;
		/// <summary>
		/// _begunRefund is the whole handler list for this event. Assigning it directly from
		/// elsewhere in the class would bypass the subscribe and unsubscribe calls in these
		/// accessors.
		/// </summary>
		public event BegunRefundDelegate BegunRefund
		{
			add
			{
				if (_begunRefund == null) SubscribeEvent((byte)Event.BegunRefund, true);
				_begunRefund += value;
			}
			remove
			{
				_begunRefund -= value;
				if (_begunRefund == null) SubscribeEvent((byte)Event.BegunRefund, false);
			}
		}

		private BreakEndedDelegate _breakEnded;
		/// <summary>
		/// BreakEnded and BreakStarted use separate codes and fields, so attaching to one does not
		/// subscribe the other.
		/// </summary>
		public event BreakEndedDelegate BreakEnded
		{
			add
			{
				if (_breakEnded == null) SubscribeEvent((byte)Event.BreakEnded, true);
				_breakEnded += value;
			}
			remove
			{
				_breakEnded -= value;
				if (_breakEnded == null) SubscribeEvent((byte)Event.BreakEnded, false);
			}
		}

		private BreakStartedDelegate _breakStarted;
		public event BreakStartedDelegate BreakStarted
		{
			add
			{
				if (_breakStarted == null) SubscribeEvent((byte)Event.BreakStarted, true);
				_breakStarted += value;
			}
			remove
			{
				_breakStarted -= value;
				if (_breakStarted == null) SubscribeEvent((byte)Event.BreakStarted, false);
			}
		}

		/// <summary>
		/// This uses the same subscription rule, keyed by Event.BusinessDateSet.
		/// </summary>
		private BusinessDateSetDelegate _businessDateSet;
		public event BusinessDateSetDelegate BusinessDateSet
		{
			add
			{
				// Same order as the other accessors: check first, subscribe, then combine, keyed
				// by Event.BusinessDateSet.
				if (_businessDateSet == null) SubscribeEvent((byte)Event.BusinessDateSet, true);
				_businessDateSet += value;
			}
			remove
			{
				_businessDateSet -= value;
				if (_businessDateSet == null) SubscribeEvent((byte)Event.BusinessDateSet, false);
			}
		}

		private CallAnsweredDelegate _callAnswered;
		/// <summary>
		/// The call events (answered, held, hung up) and CallerIdStatusUpdated are four independent
		/// subscriptions. A client wanting all of them attaches four times and causes four
		/// subscribe calls.
		/// </summary>
		public event CallAnsweredDelegate CallAnswered
		{
			add
			{
				if (_callAnswered == null) SubscribeEvent((byte)Event.CallAnswered, true);
				_callAnswered += value;
			}
			remove
			{
				_callAnswered -= value;
				if (_callAnswered == null) SubscribeEvent((byte)Event.CallAnswered, false);
			}
		}

		private CallerIdStatusUpdatedDelegate _callerIdStatusUpdated;
		public event CallerIdStatusUpdatedDelegate CallerIdStatusUpdated
		{
			add
			{
				// Pairs with the UpdateCallerIdStatus request above only by name; the subscription
				// is made here, on the first handler.
				if (_callerIdStatusUpdated == null) SubscribeEvent((byte)Event.CallerIdStatusUpdated, true);
				_callerIdStatusUpdated += value;
			}
			remove
			{
				_callerIdStatusUpdated -= value;
				if (_callerIdStatusUpdated == null) SubscribeEvent((byte)Event.CallerIdStatusUpdated, false);
			}
		}

		private CallHeldDelegate _callHeld;
		public event CallHeldDelegate CallHeld
		{
			add
			{
				if (_callHeld == null) SubscribeEvent((byte)Event.CallHeld, true);
				_callHeld += value;
			}
			remove
			{
				_callHeld -= value;
				if (_callHeld == null) SubscribeEvent((byte)Event.CallHeld, false);
			}
		}

		private CallHungupDelegate _callHungup;
		public event CallHungupDelegate CallHungup
		{
			add
			{
				if (_callHungup == null) SubscribeEvent((byte)Event.CallHungup, true);
				_callHungup += value;
			}
			remove
			{
				_callHungup -= value;
				if (_callHungup == null) SubscribeEvent((byte)Event.CallHungup, false);
			}
		}

		private CancelTransferPartiesDelegate _cancelTransferParties;
		public event CancelTransferPartiesDelegate CancelTransferParties
		{
			add
			{
				// The code sent is Event.CancelTransferringParties, whose wording differs from
				// both the event and the field name. The code is what decides the subscription.
				if (_cancelTransferParties == null) SubscribeEvent((byte)Event.CancelTransferringParties, true);
				_cancelTransferParties += value;
			}
			remove
			{
				_cancelTransferParties -= value;
				if (_cancelTransferParties == null) SubscribeEvent((byte)Event.CancelTransferringParties, false);
			}
		}

		private CardSavedToPartyDelegate _cardSavedToParty;
		public event CardSavedToPartyDelegate CardSavedToParty
		{
			add
			{
				if (_cardSavedToParty == null) SubscribeEvent((byte)Event.CardSavedToParty, true);
				_cardSavedToParty += value;
			}
			remove
			{
				_cardSavedToParty -= value;
				if (_cardSavedToParty == null) SubscribeEvent((byte)Event.CardSavedToParty, false);
			}
		}

		private CardTransactionProcessedDelegate _cardTransactionProcessed;
		/// <summary>
		/// Subscribed under Event.CardTransactionProcessed on the first handler, like the rest.
		/// </summary>
		public event CardTransactionProcessedDelegate CardTransactionProcessed
		{
			add
			{
				if (_cardTransactionProcessed == null) SubscribeEvent((byte)Event.CardTransactionProcessed, true);
				_cardTransactionProcessed += value;
			}
			remove
			{
				_cardTransactionProcessed -= value;
				if (_cardTransactionProcessed == null) SubscribeEvent((byte)Event.CardTransactionProcessed, false);
			}
		}

		private CashDrawerAssignedDelegate _cashDrawerAssigned;
		/// <summary>
		/// The six cash-drawer events each keep their own field and code. Detaching from one leaves
		/// the others' subscriptions untouched.
		/// </summary>
		public event CashDrawerAssignedDelegate CashDrawerAssigned
		{
			add
			{
				if (_cashDrawerAssigned == null) SubscribeEvent((byte)Event.CashDrawerAssigned, true);
				_cashDrawerAssigned += value;
			}
			remove
			{
				_cashDrawerAssigned -= value;
				if (_cashDrawerAssigned == null) SubscribeEvent((byte)Event.CashDrawerAssigned, false);
			}
		}

		private CashDrawerMadePublicDelegate _cashDrawerMadePublic;
		public event CashDrawerMadePublicDelegate CashDrawerMadePublic
		{
			add
			{
				if (_cashDrawerMadePublic == null) SubscribeEvent((byte)Event.CashDrawerMadePublic, true);
				_cashDrawerMadePublic += value;
			}
			remove
			{
				_cashDrawerMadePublic -= value;
				if (_cashDrawerMadePublic == null) SubscribeEvent((byte)Event.CashDrawerMadePublic, false);
			}
		}

		private CashDrawerOpenedDelegate _cashDrawerOpened;
		public event CashDrawerOpenedDelegate CashDrawerOpened
		{
			add
			{
				if (_cashDrawerOpened == null) SubscribeEvent((byte)Event.CashDrawerOpened, true);
				_cashDrawerOpened += value;
			}
			remove
			{
				_cashDrawerOpened -= value;
				if (_cashDrawerOpened == null) SubscribeEvent((byte)Event.CashDrawerOpened, false);
			}
		}

		private CashDrawerPaidInOutDoneDelegate _cashDrawerPaidInOutDone;
		public event CashDrawerPaidInOutDoneDelegate CashDrawerPaidInOutDone
		{
			add
			{
				// Event.CashDrawerPaidInOutDone is a single code; in and out are not split into
				// separate subscriptions here.
				if (_cashDrawerPaidInOutDone == null) SubscribeEvent((byte)Event.CashDrawerPaidInOutDone, true);
				_cashDrawerPaidInOutDone += value;
			}
			remove
			{
				_cashDrawerPaidInOutDone -= value;
				if (_cashDrawerPaidInOutDone == null) SubscribeEvent((byte)Event.CashDrawerPaidInOutDone, false);
			}
		}

		private CashDrawerReassignedDelegate _cashDrawerReassigned;
		public event CashDrawerReassignedDelegate CashDrawerReassigned
		{
			add
			{
				if (_cashDrawerReassigned == null) SubscribeEvent((byte)Event.CashDrawerReassigned, true);
				_cashDrawerReassigned += value;
			}
			remove
			{
				_cashDrawerReassigned -= value;
				if (_cashDrawerReassigned == null) SubscribeEvent((byte)Event.CashDrawerReassigned, false);
			}
		}

		private CashDrawerUnassignedDelegate _cashDrawerUnassigned;
		public event CashDrawerUnassignedDelegate CashDrawerUnassigned
		{
			add
			{
				if (_cashDrawerUnassigned == null) SubscribeEvent((byte)Event.CashDrawerUnassigned, true);
				_cashDrawerUnassigned += value;
			}
			remove
			{
				_cashDrawerUnassigned -= value;
				if (_cashDrawerUnassigned == null) SubscribeEvent((byte)Event.CashDrawerUnassigned, false);
			}
		}

		private ChangedOrderLaneDelegate _changedOrderLane;
		/// <summary>
		/// Unsubscribed only once the last ChangedOrderLane handler is removed, as in the traced
		/// example at AddKitchenOrders.
		/// </summary>
		public event ChangedOrderLaneDelegate ChangedOrderLane
		{
			add
			{
				if (_changedOrderLane == null) SubscribeEvent((byte)Event.ChangedOrderLane, true);
				_changedOrderLane += value;
			}
			remove
			{
				_changedOrderLane -= value;
				if (_changedOrderLane == null) SubscribeEvent((byte)Event.ChangedOrderLane, false);
			}
		}

		private ChangesetPublishedDelegate _changesetPublished;
		public event ChangesetPublishedDelegate ChangesetPublished
		{
			add
			{
				if (_changesetPublished == null) SubscribeEvent((byte)Event.ChangesetPublished, true);
				_changesetPublished += value;
			}
			remove
			{
				_changesetPublished -= value;
				if (_changesetPublished == null) SubscribeEvent((byte)Event.ChangesetPublished, false);
			}
		}

		private CharityAssociatedDelegate _charityAssociated;
		public event CharityAssociatedDelegate CharityAssociated
		{
			add
			{
				if (_charityAssociated == null) SubscribeEvent((byte)Event.CharityAssociated, true);
				_charityAssociated += value;
			}
			remove
			{
				_charityAssociated -= value;
				if (_charityAssociated == null) SubscribeEvent((byte)Event.CharityAssociated, false);
			}
		}

		private CheckedOutDelegate _checkedOut;
		/// <summary>
		/// CheckedOut, CheckoutEdited and CheckoutUndone are three separate codes, so a handler on
		/// one receives nothing from subscribing the others.
		/// </summary>
		public event CheckedOutDelegate CheckedOut
		{
			add
			{
				if (_checkedOut == null) SubscribeEvent((byte)Event.CheckedOut, true);
				_checkedOut += value;
			}
			remove
			{
				_checkedOut -= value;
				if (_checkedOut == null) SubscribeEvent((byte)Event.CheckedOut, false);
			}
		}

		private CheckoutEditedDelegate _checkoutEdited;
		public event CheckoutEditedDelegate CheckoutEdited
		{
			add
			{
				if (_checkoutEdited == null) SubscribeEvent((byte)Event.CheckoutEdited, true);
				_checkoutEdited += value;
			}
			remove
			{
				_checkoutEdited -= value;
				if (_checkoutEdited == null) SubscribeEvent((byte)Event.CheckoutEdited, false);
			}
		}

		private CheckoutUndoneDelegate _checkoutUndone;
		public event CheckoutUndoneDelegate CheckoutUndone
		{
			add
			{
				if (_checkoutUndone == null) SubscribeEvent((byte)Event.CheckoutUndone, true);
				_checkoutUndone += value;
			}
			remove
			{
				_checkoutUndone -= value;
				if (_checkoutUndone == null) SubscribeEvent((byte)Event.CheckoutUndone, false);
			}
		}

		private ClockedInDelegate _clockedIn;
		/// <summary>
		/// ClockedIn and ClockedOut are separate subscriptions, each starting with its first
		/// handler.
		/// </summary>
		public event ClockedInDelegate ClockedIn
		{
			add
			{
				if (_clockedIn == null) SubscribeEvent((byte)Event.ClockedIn, true);
				_clockedIn += value;
			}
			remove
			{
				_clockedIn -= value;
				if (_clockedIn == null) SubscribeEvent((byte)Event.ClockedIn, false);
			}
		}

		private ClockedOutDelegate _clockedOut;
		public event ClockedOutDelegate ClockedOut
		{
			add
			{
				if (_clockedOut == null) SubscribeEvent((byte)Event.ClockedOut, true);
				_clockedOut += value;
			}
			remove
			{
				_clockedOut -= value;
				if (_clockedOut == null) SubscribeEvent((byte)Event.ClockedOut, false);
			}
		}

		private ComboBrokenDelegate _comboBroken;
		/// <summary>
		/// The combo events each keep their own field and Event code, so attaching to ComboBroken
		/// does not subscribe any of the other combo events.
		/// </summary>
		public event ComboBrokenDelegate ComboBroken
		{
			add
			{
				if (_comboBroken == null) SubscribeEvent((byte)Event.ComboBroken, true);
				_comboBroken += value;
			}
			remove
			{
				_comboBroken -= value;
				if (_comboBroken == null) SubscribeEvent((byte)Event.ComboBroken, false);
			}
		}

		private ComboComponentSubstitutedDelegate _comboComponentSubstituted;
		public event ComboComponentSubstitutedDelegate ComboComponentSubstituted
		{
			add
			{
				if (_comboComponentSubstituted == null) SubscribeEvent((byte)Event.ComboComponentSubstituted, true);
				_comboComponentSubstituted += value;
			}
			remove
			{
				_comboComponentSubstituted -= value;
				if (_comboComponentSubstituted == null) SubscribeEvent((byte)Event.ComboComponentSubstituted, false);
			}
		}

		private ComboMadeDelegate _comboMade;
		public event ComboMadeDelegate ComboMade
		{
			add
			{
				if (_comboMade == null) SubscribeEvent((byte)Event.ComboMade, true);
				_comboMade += value;
			}
			remove
			{
				_comboMade -= value;
				if (_comboMade == null) SubscribeEvent((byte)Event.ComboMade, false);
			}
		}

		private ComboOrderedDelegate _comboOrdered;
		public event ComboOrderedDelegate ComboOrdered
		{
			add
			{
				if (_comboOrdered == null) SubscribeEvent((byte)Event.ComboOrdered, true);
				_comboOrdered += value;
			}
			remove
			{
				_comboOrdered -= value;
				if (_comboOrdered == null) SubscribeEvent((byte)Event.ComboOrdered, false);
			}
		}

		private CombosRepeatedDelegate _combosRepeated;
		public event CombosRepeatedDelegate CombosRepeated
		{
			add
			{
				if (_combosRepeated == null) SubscribeEvent((byte)Event.CombosRepeated, true);
				_combosRepeated += value;
			}
			remove
			{
				_combosRepeated -= value;
				if (_combosRepeated == null) SubscribeEvent((byte)Event.CombosRepeated, false);
			}
		}

		private CustomerAssignedDelegate _customerAssigned;
		/// <summary>
		/// Subscribed on the first CustomerAssigned handler; the AssignCustomer and
		/// UnassignCustomer requests do not subscribe anything themselves.
		/// </summary>
		public event CustomerAssignedDelegate CustomerAssigned
		{
			add
			{
				if (_customerAssigned == null) SubscribeEvent((byte)Event.CustomerAssigned, true);
				_customerAssigned += value;
			}
			remove
			{
				_customerAssigned -= value;
				if (_customerAssigned == null) SubscribeEvent((byte)Event.CustomerAssigned, false);
			}
		}

		private CustomerCreatedDelegate _customerCreated;
		public event CustomerCreatedDelegate CustomerCreated
		{
			add
			{
				if (_customerCreated == null) SubscribeEvent((byte)Event.CustomerCreated, true);
				_customerCreated += value;
			}
			remove
			{
				_customerCreated -= value;
				if (_customerCreated == null) SubscribeEvent((byte)Event.CustomerCreated, false);
			}
		}

		private CustomerUnassignedDelegate _customerUnassigned;
		public event CustomerUnassignedDelegate CustomerUnassigned
		{
			add
			{
				if (_customerUnassigned == null) SubscribeEvent((byte)Event.CustomerUnassigned, true);
				_customerUnassigned += value;
			}
			remove
			{
				_customerUnassigned -= value;
				if (_customerUnassigned == null) SubscribeEvent((byte)Event.CustomerUnassigned, false);
			}
		}

		private DegradedModeChangedDelegate _degradedModeChanged;
		/// <summary>
		/// Same add-then-check pattern keyed by Event.DegradedModeChanged; no extra handling for
		/// this event beyond the shared rule.
		/// </summary>
		public event DegradedModeChangedDelegate DegradedModeChanged
		{
			add
			{
				if (_degradedModeChanged == null) SubscribeEvent((byte)Event.DegradedModeChanged, true);
				_degradedModeChanged += value;
			}
			remove
			{
				_degradedModeChanged -= value;
				if (_degradedModeChanged == null) SubscribeEvent((byte)Event.DegradedModeChanged, false);
			}
		}

		private DeliveryOrderAssignedDelegate _deliveryOrderAssigned;
		public event DeliveryOrderAssignedDelegate DeliveryOrderAssigned
		{
			add
			{
				if (_deliveryOrderAssigned == null) SubscribeEvent((byte)Event.DeliveryOrderAssigned, true);
				_deliveryOrderAssigned += value;
			}
			remove
			{
				_deliveryOrderAssigned -= value;
				if (_deliveryOrderAssigned == null) SubscribeEvent((byte)Event.DeliveryOrderAssigned, false);
			}
		}

		private DeliveryOrderSetDelegate _deliveryOrderSet;
		public event DeliveryOrderSetDelegate DeliveryOrderSet
		{
			add
			{
				if (_deliveryOrderSet == null) SubscribeEvent((byte)Event.DeliveryOrderSet, true);
				_deliveryOrderSet += value;
			}
			remove
			{
				_deliveryOrderSet -= value;
				if (_deliveryOrderSet == null) SubscribeEvent((byte)Event.DeliveryOrderSet, false);
			}
		}

		private DiscountAppliedDelegate _discountApplied;
		/// <summary>
		/// DiscountApplied and DiscountsRemoved are separate subscriptions with separate codes.
		/// </summary>
		public event DiscountAppliedDelegate DiscountApplied
		{
			add
			{
				if (_discountApplied == null) SubscribeEvent((byte)Event.DiscountApplied, true);
				_discountApplied += value;
			}
			remove
			{
				_discountApplied -= value;
				if (_discountApplied == null) SubscribeEvent((byte)Event.DiscountApplied, false);
			}
		}

		private DiscountsRemovedDelegate _discountsRemoved;
		public event DiscountsRemovedDelegate DiscountsRemoved
		{
			add
			{
				if (_discountsRemoved == null) SubscribeEvent((byte)Event.DiscountsRemoved, true);
				_discountsRemoved += value;
			}
			remove
			{
				_discountsRemoved -= value;
				if (_discountsRemoved == null) SubscribeEvent((byte)Event.DiscountsRemoved, false);
			}
		}

		private DonationsRemovedDelegate _donationsRemoved;
		public event DonationsRemovedDelegate DonationsRemoved
		{
			add
			{
				if (_donationsRemoved == null) SubscribeEvent((byte)Event.DonationsRemoved, true);
				_donationsRemoved += value;
			}
			remove
			{
				_donationsRemoved -= value;
				if (_donationsRemoved == null) SubscribeEvent((byte)Event.DonationsRemoved, false);
			}
		}

		private SentItemsEditedDelegate _sentItemsEdited;
		/// <summary>
		/// Field, event and code all share the SentItemsEdited wording here, unlike the few events
		/// whose code differs.
		/// </summary>
		public event SentItemsEditedDelegate SentItemsEdited
		{
			add
			{
				if (_sentItemsEdited == null) SubscribeEvent((byte)Event.SentItemsEdited, true);
				_sentItemsEdited += value;
			}
			remove
			{
				_sentItemsEdited -= value;
				if (_sentItemsEdited == null) SubscribeEvent((byte)Event.SentItemsEdited, false);
			}
		}

		private ElectronicReceiptSentDelegate _electronicReceiptSent;
		public event ElectronicReceiptSentDelegate ElectronicReceiptSent
		{
			add
			{
				if (_electronicReceiptSent == null) SubscribeEvent((byte)Event.ElectronicReceiptSent, true);
				_electronicReceiptSent += value;
			}
			remove
			{
				_electronicReceiptSent -= value;
				if (_electronicReceiptSent == null) SubscribeEvent((byte)Event.ElectronicReceiptSent, false);
			}
		}

		private EmployeeSettingChangedDelegate _employeeSettingChangedDelegate;
		/// <summary>
		/// The event is named EmployeeSettingChangedDelegate, the same as its delegate type, and
		/// its field also carries that suffix. The code sent is Event.EmployeeSettingChanged, so
		/// subscribers must attach to this exact member name.
		/// </summary>
		public event EmployeeSettingChangedDelegate EmployeeSettingChangedDelegate
		{
			add
			{
				// Same rule as elsewhere: the subscribe is sent only when
				// _employeeSettingChangedDelegate is null before the handler is combined.
				if (_employeeSettingChangedDelegate == null) SubscribeEvent((byte)Event.EmployeeSettingChanged, true);
				_employeeSettingChangedDelegate += value;
			}
			remove
			{
				_employeeSettingChangedDelegate -= value;
				if (_employeeSettingChangedDelegate == null) SubscribeEvent((byte)Event.EmployeeSettingChanged, false);
			}
		}

		private EodBegunDelegate _eodBegun;
		/// <summary>
		/// EodBegun and EodCompleted are subscribed independently, so a handler on only one of them
		/// gets only that event's subscription.
		/// </summary>
		public event EodBegunDelegate EodBegun
		{
			add
			{
				if (_eodBegun == null) SubscribeEvent((byte)Event.EodBegun, true);
				_eodBegun += value;
			}
			remove
			{
				_eodBegun -= value;
				if (_eodBegun == null) SubscribeEvent((byte)Event.EodBegun, false);
			}
		}

		private EodCompletedDelegate _eodCompleted;
		public event EodCompletedDelegate EodCompleted
		{
			add
			{
				if (_eodCompleted == null) SubscribeEvent((byte)Event.EodCompleted, true);
				_eodCompleted += value;
			}
			remove
			{
				_eodCompleted -= value;
				if (_eodCompleted == null) SubscribeEvent((byte)Event.EodCompleted, false);
			}
		}

		private FutureDateOrderProcessedDelegate _futureDateOrderProcessed;
		/// <summary>
		/// FutureDateOrderProcessed is its own code, distinct from the other future-order events
		/// below. Attaching here does not subscribe them.
		/// </summary>
		public event FutureDateOrderProcessedDelegate FutureDateOrderProcessed
		{
			add
			{
				if (_futureDateOrderProcessed == null) SubscribeEvent((byte)Event.FutureDateOrderProcessed, true);
				_futureDateOrderProcessed += value;
			}
			remove
			{
				_futureDateOrderProcessed -= value;
				if (_futureDateOrderProcessed == null) SubscribeEvent((byte)Event.FutureDateOrderProcessed, false);
			}
		}

		private FutureOrderAcceptedDelegate _futureOrderAccepted;
		/// <summary>
		/// Each of the four future-order events has its own field and code, so a client wanting all
		/// four attaches four times and causes four separate subscribe calls.
		/// </summary>
		public event FutureOrderAcceptedDelegate FutureOrderAccepted
		{
			add
			{
				if (_futureOrderAccepted == null) SubscribeEvent((byte)Event.FutureOrderAccepted, true);
				_futureOrderAccepted += value;
			}
			remove
			{
				_futureOrderAccepted -= value;
				if (_futureOrderAccepted == null) SubscribeEvent((byte)Event.FutureOrderAccepted, false);
			}
		}

		private FutureOrderCancelledDelegate _futureOrderCancelled;
		/// <summary>
		/// Detaching the last FutureOrderCancelled handler sends an unsubscribe for this code only;
		/// the other future-order subscriptions stay as they were.
		/// </summary>
		public event FutureOrderCancelledDelegate FutureOrderCancelled
		{
			add
			{
				if (_futureOrderCancelled == null) SubscribeEvent((byte)Event.FutureOrderCancelled, true);
				_futureOrderCancelled += value;
			}
			remove
			{
				_futureOrderCancelled -= value;
				if (_futureOrderCancelled == null) SubscribeEvent((byte)Event.FutureOrderCancelled, false);
			}
		}

		private FutureOrderParametersSetDelegate _futureOrderParametersSet;
		/// <summary>
		/// Last event in this part of the class, using the same rule: subscribe on the first
		/// handler, unsubscribe after the last, keyed by Event.FutureOrderParametersSet.
		/// </summary>
		public event FutureOrderParametersSetDelegate FutureOrderParametersSet
		{
			add
			{
				if (_futureOrderParametersSet == null) SubscribeEvent((byte)Event.FutureOrderParametersSet, true);
				_futureOrderParametersSet += value;
			}
			remove
			{
				_futureOrderParametersSet -= value;
				if (_futureOrderParametersSet == null) SubscribeEvent((byte)Event.FutureOrderParametersSet, false);
			}
		}
	}
}
