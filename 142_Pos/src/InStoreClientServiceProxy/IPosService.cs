using System;
using Syrator.Foundation;
using Pos.ClientService;
using Pos.Credit;
using Pos.Exceptions;
using Pos.Groups;
using Pos.InStoreClientService.Data;
using Pos.InStoreClientService.Exceptions;
using Pos.InStoreClientService.Message;
using Pos.InStoreClientService.Message.Marketing;
using Pos.InStoreClientService.Validation;
using Pos.InStoreTopology;
using Pos.Settings;
using Pos.State.Data;
using Pos.Global;
using Pos.Global.Settings;
using Pos.Synchronization;
using Pos.Weather;
using Pos.Connectivity;
using Pos.DegradedMode;
using Pos.State;
using Pos.State.Persistence;
using Pos.Security;
using Pos.State.Processing;
using Pos.State.Terminal;
using Syrator.Credit;
using Pos.Historical;
using Pos.State.Exceptions;
using Pos.State.Validation;

namespace Pos.InStoreClientServiceProxy
{
    /// <summary>
    /// Contract between store terminals and the in-store server. Each Exception attribute lists an
    /// error type the call can raise, so callers know which faults to expect. Every method takes a
    /// timeout with a default, and `60 * 1000` reads as 60,000, so the unit is most likely
    /// milliseconds.
    /// </summary>
    public interface IPosService
    {
        /// <summary>
        /// Changes the load balance override for the selected party size range.
        ///             <remarks>
        ///             This will use the Default load balance override range if the selected party size is not configured for an override.
        ///             </remarks>
        /// </summary>
        [Exception(typeof (Pos.Exceptions.InvalidLoadBalanceOverrideException))]
        [Exception(typeof(Pos.State.Exceptions.RestrictedRequestException))]
        [Exception(typeof (InvalidSessionException))]
        void ChangeLoadBalanceOverride(ChangeLoadBalanceOverrideRequest request, int timeout = 5 * 1000);

        /// <summary>
        /// Adds the previous day's bump bar and kitchen status data to the current state.
        /// </summary>
        void AddPreviousDaysKitchenOrders(AddPreviousDaysKitchenOrdersRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Adds a loyalty activity to the order.
        /// </summary>
        /// <remarks>
        /// Adjustments to adjust for things such as paying for the entire order with loyalty currency.
        /// Any loyalty activity that has a CheckPlusTransactionId that has already been reported will be ignored.
        /// </remarks>
        [Exception(typeof (CustomerDisabledException))]
        [Exception(typeof (CustomerNotFoundException))]
        [Exception(typeof (InvalidOrderException))]
        [Exception(typeof (OriginatingTerminalInaccessibleException))]
        [Exception(typeof (InvalidSessionException))]
        [Exception(typeof (ServerCommunicationException))]
        void AddLoyaltyActivity(AddLoyaltyActivityRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Add tender to an order.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        /// <exception cref="EmployeeNotAssignedToDrawerException"></exception>
        /// <exception cref="EmployeeTerminatedException"></exception>
        /// <exception cref="InvalidEmployeeException"></exception>
        /// <exception cref="InvalidJobException"></exception>
        /// <exception cref="InvalidOrderException"></exception>
        /// <exception cref="InvalidTenderException"></exception>
        /// <exception cref="NoBalanceDueException"></exception>
        /// <exception cref="NotClockedInException"></exception>
        /// <exception cref="OriginatingTerminalInaccessibleException"></exception>
        /// <exception cref="TenderNotActiveException"></exception>
        [Exception(typeof(EmployeeNotAssignedToDrawerException))]
        [Exception(typeof(EmployeeTerminatedException))]
        [Exception(typeof(InvalidEmployeeException))]
        [Exception(typeof(InvalidJobException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof (InvalidTenderException))]
        [Exception(typeof(NoBalanceDueException))]
        [Exception(typeof(NotClockedInException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(TenderNotActiveException))]
        AddOrderDepositReply AddOrderDeposit(AddOrderDepositRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Adds an order to a loyalty account.
        /// </summary>
        /// <remarks>
        /// Throws CustomerDisabledException if the amount of loyalty currency being added to the order's customer's account exceeds maximum balance.
        /// Throws InvalidOrderException if the order is null or empty.
        /// Throws CustomerDisabledException if the customer is disabled.
        /// Throws OriginatingTerminalInaccessibleException if the terminal that originated this order is offline.
        /// </remarks>
        /// <param name="request">Contains details on the order to be added.</param>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(CustomerDisabledException))]
        [Exception(typeof(IncorrectOrderTotalException))]
        [Exception(typeof (CustomerAlreadyAssignedException))]
        [Exception(typeof (InvalidEmployeeException))]
        [Exception(typeof (OrderAlreadyHasCustomerException))]
        void AddOrderToLoyaltyAccount(AddOrderToLoyaltyAccountRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Assigns a party to a table.
        /// </summary>
        /// <param name="request">Contains details on the party and table to accept.</param>
        /// <exception cref="InvalidPartyException">Thrown in one of more of the following circumstances:
        /// The party specified is null.
        /// The party specified has an id of zero.
        /// The party specified has already been attached to a table.
        /// The party specified is tied (via Controller Linkage) to another party that is still attached to a table.
        /// </exception>
        /// <exception cref="InvalidTableException">Thrown if the table is closed, disabled, or already occupied.</exception>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof (InvalidPartyException))]
        [Exception(typeof(InvalidTableException))]
        [Exception(typeof(InvalidEmployeeException))]
        [Exception(typeof(InvalidJobException))]
        void AcceptParty(AcceptPartyRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Add a new audit to the database.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        void AddAudits(AddAuditsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Add a new loyalty card to a customer.
        /// </summary>
        /// <param name="request">contains details of the loyalty card.</param>
        /// <remarks>
        /// Throws CustomerDisabledException if the customer is disabled.
        /// Throws CustomerNotFoundException if the customer cannot be found.
        /// Throws InvalidCardNumberException if the card number is found in use on another account.
        /// </remarks>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(CustomerDisabledException))]
        [Exception(typeof(CustomerNotFoundException))]
        [Exception(typeof(InvalidCardNumberException))]
        void AddLoyaltyCardToCustomer(AddLoyaltyCardToCustomerRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Adds an order to a party.
        /// </summary>
        /// <remarks>
        /// Throws InvalidOrderException if the order is null or empty.
        /// </remarks>
        /// <param name="request">Contains details on the order to be added.</param>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(PartyClosedException))]
        [Exception(typeof(InvalidPartyException))]
        [Exception(typeof(InvalidOrderException))]
        void AddOrder(AddOrderRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Adds a party to the waitlist.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof (InvalidPartyException))]
        [Exception(typeof(PartyClosedException))]
        AddPartyToWaitListReply AddPartyToWaitList(AddPartyToWaitListRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Adds a new shift to the database.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof (RestrictedRequestException))]
        [Exception(typeof (EndTimeBeforeStartException))]
        [Exception(typeof (AlreadyClockedInException))]
        [Exception(typeof (BreakMustEndDuringShiftException))]
        [Exception(typeof (BreakMustStartDuringShiftException))]
        [Exception(typeof(InvalidEmployeeJobException))]
        void AddShift(AddShiftRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Adds a surcharge to an order.
        /// </summary>
        /// <remarks>
        /// Surcharges should only be added to orders through this method.
        /// Throws InvalidSurchargeException if the surcharge's id is zero or if its value is negative.
        /// </remarks>
        /// <param name="request"></param>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidSurchargeException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        AddSurchargeReply AddSurcharge(AddSurchargeRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Adjust a payment on the order with a cash equivalent returning the change to adjust for.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(StateValidationException))]
        int AdjustPayment(AdjustPaymentRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Submits an answer to the call control library for the given call.
        /// </summary>
        void AnswerCall(AnswerCallRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Applies the discount to the order with the given id.
        /// The order and discount's DiscountDefinition are checked,
        /// so every access to the discount should respect the
        /// discount's visibility option.  Protected visibility is
        /// enforced by both methods in this state.
        /// </summary>
        /// <param name="request"></param>
        [Exception(typeof(DiscountDeletedException))]
        [Exception(typeof(DiscountException))]
        [Exception(typeof(EmployeeNotAssignedToDrawerException))]
        [Exception(typeof(EmployeeTerminatedException))]
        [Exception(typeof(ItemNotSelectedException))]
        [Exception(typeof(InactiveDiscountException))]
        [Exception(typeof(InvalidDiscountException))]
        [Exception(typeof(InvalidEmployeeException))]
        [Exception(typeof(InvalidJobException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(IneligibleItemException))]
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(MustSelectItemException))]
        [Exception(typeof(NoQualifyingItemsException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(OrderEmptyException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(TooManyItemsException))]
        ApplyDiscountReply ApplyDiscount(ApplyDiscountRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Adjust a payment on the order with a cash equivalent returning the change to adjust for.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(OfflineUnavailableException))]
        [Exception(typeof(StateValidationException))]
        [Exception(typeof(ValidationException))]
        int ApplyPayment(ApplyPaymentRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Applies the promotion to the order with the given id.
        /// The order and promotion's PromotionDefinition are checked,
        /// so every access to the promotion should respect the
        /// promotion's visibility option.  Protected visibility is
        /// enforced by both methods in this state.
        /// </summary>
        /// <param name="request"></param>
        [Exception(typeof(EmployeeNotAssignedToDrawerException))]
        [Exception(typeof(EmployeeTerminatedException))]
        [Exception(typeof(InactivePromotionException))]
        [Exception(typeof(IneligibleItemException))]
        [Exception(typeof(InvalidEmployeeException))]
        [Exception(typeof(InvalidJobException))]
        [Exception(typeof(InvalidPromotionException))]
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(ItemNotSelectedException))]
        [Exception(typeof(MustSelectItemException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(OrderEmptyException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(PromotionException))]
        [Exception(typeof(TooManyItemsException))]
        ApplyPromotionReply ApplyPromotion(ApplyPromotionRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Assigns a CashDrawer to a Terminal and retrieves the data within.
        /// </summary>
        /// <exception cref="TerminalNotConnectedException">Thrown when the CashDrawer is not connected to a Terminal.</exception>
        [Exception(typeof(RestrictedRequestException))]
        [Exception(typeof(CashDrawerAlreadyAssignedException))]
        [Exception(typeof(CashDrawerAssignedInvalidEmployeeException))]
        [Exception(typeof(DeletedCashDrawerException))]
        [Exception(typeof(EmployeeAlreadyAssignedCashDrawerException))]
        [Exception(typeof(EmployeeAlreadyAssignedDifferentCashDrawerException))]
        [Exception(typeof(EmployeeTerminatedException))]
        [Exception(typeof(InvalidCashDrawerException))]
        [Exception(typeof(InvalidEmployeeException))]
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(TerminalNotConnectedException))]
        AssignCashDrawerReply AssignCashDrawer(AssignCashDrawerRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Assign a customer to an order.
        /// </summary>
        /// <remarks>
        /// Throws OrderClosedException if the order is closed.
        /// Throws InvalidOrderException if the order is invalid.
        /// Throws CustomerNotFoundException if the customer could not be found.
        /// Throws CustomerDisabledException if the customer is disabled.
        /// </remarks>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(CustomerNotFoundException))]
        [Exception(typeof(CustomerDisabledException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(ServerCommunicationException))]
        void AssignCustomer(AssignCustomerRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Clears the delivery driver and changes the status back to pending assignment.
        /// </summary>
        [Exception(typeof (InvalidEmployeeException))]
        [Exception(typeof (InvalidOrderException))]
        [Exception(typeof(NotClockedInAsDeliveryDriverException))]
        [Exception(typeof (OrderClosedException))]
        [Exception(typeof (OriginatingTerminalInaccessibleException))]
        [Exception(typeof(NotDeliveryOrderException))]
        [Exception(typeof (NotClockedInException))]
        [Exception(typeof (InvalidSessionException))]
        void AssignDeliveryOrder(AssignDeliveryOrderRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Assigns a server to a terminal.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidStationException))]
        [Exception(typeof(InvalidEmployeeException))]
        [Exception(typeof(NotClockedInException))]
        void AssignServer(AssignServerRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Assigns a table to a terminal.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidStationException))]
        [Exception(typeof(InvalidTableException))]
        void AssignTable(AssignTableRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Associate a charity with an order.
        /// </summary>
        /// <param name="request"></param>
        /// <remarks>
        /// Throws InvalidOrderException if the order with that Id cannot be found.
        /// Throws InvalidCharityException if the charity is already associated with another order.
        /// </remarks>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(InvalidCharityException))]
        void AssociateCharity(AssociateCharityRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Assurance that an order is valid.
        /// </summary>
        /// <param name="request">Contains details on the order to be audited.</param>
        /// <exception cref="InvalidOrderException">Thrown if the order passed in is null.</exception>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        AuditOrderReply AuditOrder(AuditOrderRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Splits the order into sub-orders based on seat number.
        /// </summary>
        /// <param name="request">Contains details on the order to be added.</param>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(PartyClosedException))]
        [Exception(typeof(InvalidPartyException))]
        void AutoSplitOrderBySeat(AutoSplitOrderBySeatRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Begins a refund for an order. It fails on a closed or invalid order and raises
        /// RefundOrderAlreadySentException when the refund order has already been sent.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(RefundOrderAlreadySentException))]
        void BeginRefund(BeginRefundRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// BeginSession is the initial call that the client will make on startup.
        /// The BeginSession call will contact the server, validate the credentials
        /// of the client and return to the client the in-store topology. It will
        /// also cause Host to raise the ClientConnected event (only the Master
        /// hosting site will listen to this event).
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOperationException))]
        [Exception(typeof(InvalidTerminalException))]
        [Exception(typeof(InvalidTokenException))]
        [Exception(typeof(LocationDisabledException))]
        [Exception(typeof(LocationNotFoundException))]
        [Exception(typeof(InactiveTerminalException))]
        [Exception(typeof(DuplicateClientException))]
        [Exception(typeof(TerminalHostingException))]
        [Exception(typeof(TerminalTypeMismatchException))]
        [Exception(typeof(NoSettingsException))]
        BeginSessionResult BeginSession(BeginSessionRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Breaks the combo so that the combo components become individual items. If the order is sent, broken component itemS go to expo.
        /// </summary>
        /// <param name="request">Contains details on the combo to break.</param>
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(StateValidationException))]
        [Exception(typeof(InvalidSessionException))]
        void BreakCombo(BreakComboRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Bumps the specified item on the kitchen screen.
        /// </summary>
        /// <param name="request">Contains an order ID, kitchen queue ID, order item ID, and if locator is enabled, a terminal ID.</param>
        /// <exception cref="InvalidOrderException">Thrown if there is an invalid or closed order.</exception>
        /// <exception cref="InvalidKitchenOrderException">Thrown if there is a missing kitchen order.</exception>
        /// <exception cref="InvalidKitchenQueueException">Thrown if there is a missing kitchen queue.</exception>
        /// <exception cref="InvalidKitchenVideoGroupException">Thrown if the kitchen queue is the wrong type.</exception>
        /// <exception cref="InvalidTerminalException">Thrown if there is a missing terminal.</exception>
        /// <exception cref="InvalidKitchenOrderItemException">Thrown if there is a missing order item.</exception>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(InvalidKitchenOrderException))]
        [Exception(typeof(InvalidKitchenOrderItemException))]
        [Exception(typeof(InvalidKitchenQueueException))]
        [Exception(typeof(InvalidKitchenVideoGroupException))]
        [Exception(typeof(InvalidTerminalException))]
        [Exception(typeof(InvalidItemException))]
        void BumpItem(BumpItemRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Bumps the entire order on the kitchen screen.
        /// </summary>
        /// <param name="request">Contains an order ID, kitchen queue ID, if locator is enabled, a terminal ID, and the group that the order is in.</param>
        /// <exception cref="InvalidOrderException">Thrown if there is an invalid or closed order.</exception>
        /// <exception cref="InvalidKitchenOrderException">Thrown if there is a missing kitchen order.</exception>
        /// <exception cref="InvalidKitchenQueueException">Thrown if there is a missing kitchen queue.</exception>
        /// <exception cref="InvalidKitchenVideoGroupException">Thrown if the kitchen queue is the wrong type.</exception>
        /// <exception cref="InvalidTerminalException">Thrown if there is a missing terminal.</exception>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(InvalidKitchenOrderException))]
        [Exception(typeof(InvalidKitchenQueueException))]
        [Exception(typeof(InvalidKitchenVideoGroupException))]
        [Exception(typeof(InvalidTerminalException))]
        [Exception(typeof(InvalidItemException))]
        void BumpOrder(BumpOrderRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Cancel a future order.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(NotFutureOrderException))]
        [Exception(typeof(InvalidPartyException))]
        [Exception(typeof(MasterOfflineException))]
        [Exception(typeof(OrderSentException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(OrderBeingEditedException))]
        [Exception(typeof(FutureOrdersNotEnabledException))]
        [Exception(typeof(FutureOrderIsBeingEditedException))]
        [Exception(typeof(ServerCommunicationException))]
        [Exception(typeof(InvalidEmailAddressException))]
        void CancelFutureOrder(CancelFutureOrderRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Cancel a bulk party transfer.
        /// </summary>
        [Exception(typeof (InvalidSessionException))]
        [Exception(typeof (InvalidPartyException))]
        [Exception(typeof (OriginatingTerminalInaccessibleException))]
        void CancelTransferringParties(CancelTransferringPartiesRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Paid In/Out to the Assigned Cash Drawer
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(RestrictedRequestException))]
        [Exception(typeof(InvalidCashDrawerException))]
        [Exception(typeof(InvalidPettyAccountException))]
        void CashDrawerPaidInOut(CashDrawerPaidInOutRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Changes the terminal's information given a lane object.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidLaneException))]
        [Exception(typeof(InvalidTerminalException))]
        void ChangeLane(ChangeLaneRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Charge A House Account.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(ValidationException))]
        void ChargeHouseAccount(ChargeHouseAccountRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Checks a journal entry for events that have not been processed yet. The result comes
        /// back in the reply.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        CheckJournalEntryForUnprocessedEventsReply CheckJournalEntryForUnprocessedEvents(CheckJournalEntryForUnprocessedEventsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Processes the payment for the given order in the server state.
        /// </summary>
        [Exception(typeof(RestrictedRequestException))]
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(StateValidationException))]
        void Checkout(CheckoutRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Clears the itemNote of the given OrderItem in the server state.
        /// </summary>
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(OrderItemNotFoundException))]
        [Exception(typeof(ItemSentException))]
        void ClearItemNote(ClearItemNoteRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Voids all item in the given order which are not yet sent.
        /// </summary>
        /// <exception cref="InvalidOrderException">Thrown when the terminal with the given ID does not match.</exception>
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof (OrderClosedException))]
        [Exception(typeof (OriginatingTerminalInaccessibleException))]
        void ClearOrder(ClearOrderRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Clear the selected items.
        /// </summary>
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(ItemNotSelectedException))]
        [Exception(typeof(ItemSentException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        void ClearSelectedItems(ClearSelectedItemsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Clocks an employee in. It raises AlreadyClockedInException on a second clock-in, and
        /// InvalidEmployeeJobException when the job does not belong to the employee.
        /// </summary>
        [Exception(typeof(RestrictedRequestException))]
        [Exception(typeof(AlreadyClockedInException))]
        [Exception(typeof (InvalidJobException))]
        [Exception(typeof (InvalidEmployeeJobException))]
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidEmployeeException))]
        ClockInReply ClockIn(ClockInRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Clocks an employee out. It raises NotClockedInException and EmployeeLoggedInException,
        /// NeedToCheckoutFirstException when a checkout is required first, and
        /// ShiftOverlapsWithEmployeeShiftsException when the shift would overlap another.
        /// </summary>
        [Exception(typeof(RestrictedRequestException))]
        [Exception(typeof(EmployeeLoggedInException))]
        [Exception(typeof (InvalidSessionException))]
        [Exception(typeof(InvalidEmployeeException))]
        [Exception(typeof(NeedToCheckoutFirstException))]
        [Exception(typeof(NotClockedInException))]
        [Exception(typeof(ShiftOverlapsWithEmployeeShiftsException))]
        [Exception(typeof(StateValidationException))]
        void ClockOut(ClockOutRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Closes the order.
        /// </summary>
        /// <remarks>
        /// This method will attempt to preemptively acquire the order lock 
        /// before queuing the close request.  This method will throw OrderLockedException if it detects 
        /// the order already has a lock.
        /// </remarks>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(LoyaltyAwardAlreadyRedeemedException))]
        [Exception(typeof(StateValidationException))]
        void CloseOrder(CloseOrderRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Closes stations.
        /// </summary>
        [Exception(typeof(RestrictedRequestException))]
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidStationException))]
        [Exception(typeof(StationOpenException))]
        void CloseStations(CloseStationsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Closes a table. Of all the listed errors, only a bad session is declared here.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        void CloseTable(CloseTableRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Combines the items of two orders into the first one.  The second order is then deleted.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(DiscountException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(InvalidDiscountException))]
        [Exception(typeof(InvalidItemException))]
        [Exception(typeof(InvalidPromotionException))]
        [Exception(typeof(InvalidTenderException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(PromotionException))]
        void CombineOrders(CombineOrdersRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Combine or uncombine split order items based on the combine amounts.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(StateValidationException))]
        void CombineSplitOrderItem(CombineSplitOrderItemRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Contacts a party.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidPartyException))]
        [Exception(typeof(PartyClosedException))]
        void ContactParty(ContactPartyRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Delete a deposit account by id.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(LocationNotFoundException))]
        void DeleteDeposits(DeleteDepositsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Deletes a shift. It raises InvalidShiftException for an unknown shift and
        /// EmployeeLoggedInException while the employee is logged in.
        /// </summary>
        [Exception(typeof(RestrictedRequestException))]
        [Exception(typeof (EmployeeLoggedInException))]
        [Exception(typeof (InvalidShiftException))]
        [Exception(typeof(InvalidSessionException))]
        void DeleteShift(DeleteShiftRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Takes plain ids instead of a request object: the group and the web content item to
        /// delete.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        void DeleteWebContent(Guid groupId, Guid webContentId, int timeout = 60 * 1000);

        /// <summary>
        /// Edits the checkout for an employee tip out.
        /// </summary>
        [Exception(typeof (RestrictedRequestException))]
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidTillException))]
        [Exception(typeof(NotClockedInException))]
        [Exception(typeof(InvalidEmployeeException))]
        [Exception(typeof(InvalidJobException))]
        void EditCheckout(EditCheckoutRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Edits the sent items of an order.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(InvalidLaneException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        void EditSentItems(EditSentItemsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Sends an EReceipt to the client.
        /// </summary>
        /// <param name="request">Contains an order id.</param>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(InvalidOrderException))]
        void ElectronicReceipt(ElectronicReceiptRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Ends an employee's break.
        /// </summary>
        [Exception(typeof(RestrictedRequestException))]
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(NotClockedInException))]
        [Exception(typeof(InvalidEmployeeException))]
        [Exception(typeof(EmployeeNotOnBreakException))]
        [Exception(typeof(EmployeeNotLoggedInException))]
        void EndBreak(EndBreakRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Ends the terminal's session, as the counterpart to BeginSession.
        /// </summary>
        void EndSession(EndSessionRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Filters the the seed by the filter which is applied when obtaining a delta.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        FilterCustomersReply FilterCustomers(FilterCustomersRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Fire the selected items to the kitchen.
        /// </summary>
        /// <param name="request">Contains an order ID and a list of order item ids.</param>
        /// <exception cref="InvalidOrderException">Thrown if there is an invalid or closed order.</exception>
        /// <exception cref="InvalidKitchenOrderException">Thrown if there is a missing kitchen order.</exception>
        /// <exception cref="InvalidKitchenOrderItemException">Thrown if there is a missing order item.</exception>
        /// <exception cref="InvalidKitchenQueueException">Thrown if there is a missing kitchen queue.</exception>
        /// <exception cref="InvalidKitchenVideoGroupException">Thrown if the kitchen queue is the wrong type.</exception>
        /// <exception cref="InvalidTerminalException">Thrown if there is a missing terminal.</exception>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(InvalidKitchenOrderException))]
        [Exception(typeof(InvalidKitchenQueueException))]
        [Exception(typeof(InvalidKitchenVideoGroupException))]
        [Exception(typeof(InvalidTerminalException))]
        [Exception(typeof(InvalidKitchenOrderItemException))]
        [Exception(typeof(InvalidItemException))]
        void FireItem(FireItemRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Return the status of the atServer connections for the server and the devices.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        ServerStatus GetServerStatus(int timeout = 60 * 1000);

        /// <summary>
        /// Return DegradedModeStatus
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        DegradedModeStatus GetDegradedModeStatus(int timeout = 60 * 1000);

        /// <summary>
        /// Reads budgets for a location. It raises LocationNotFoundException for an unknown
        /// location.
        /// </summary>
        [Exception(typeof (InvalidSessionException))]
        [Exception(typeof(LocationNotFoundException))]
        GetBudgetsReply GetBudgets(GetBudgetsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Reads item summaries for business days.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        GetBusinessDayItemSummariesReply GetBusinessDayItemSummaries(GetBusinessDayItemSummariesRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Reads the orders of business days.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        GetBusinessDayOrdersReply GetBusinessDayOrders(GetBusinessDayOrdersRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Reads per-day summaries for business days.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        GetBusinessDaySummariesReply GetBusinessDaySummaries(GetBusinessDaySummariesRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Gets the business hours for the store and returns to caller.
        /// </summary>
        /// <param name="request">Contains store id, start time and end time</param>
        /// <returns></returns>
        GetBusinessHoursReply GetBusinessHours(GetBusinessHoursRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Get the changeset (via its file extension).
        /// </summary>
        /// <remarks>
        /// Throws LocationNotFoundExceptionif the location id does not exist.
        /// </remarks>
        /// <exception cref="InvalidEmployeeException">Invalid employee id on the request</exception>
        /// <exception cref="InvalidTerminalException"></exception>
        [Exception(typeof(LocationNotFoundException))]
        [Exception(typeof(InvalidEmployeeException))]
        [Exception(typeof(InvalidTerminalException))]
        GetChangesetReply GetChangeset(GetChangesetRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Gets the information for the given customer and all available sub-elements (supported by the find options).
        /// </summary>
        /// <param name="request">Contains information that defines the requested customer's information.</param>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(ServerCommunicationException))]
        GetCustomerReply GetCustomer(GetCustomerRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Gets the current state of a customer's loyalty award progress.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(ServerCommunicationException))]
        GetCustomerActivityReply GetCustomerActivity(GetCustomerActivityRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Gets the loyalty activity data for a customer based on various filters.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(ServerCommunicationException))]
        GetCustomerLoyaltyActivitySummaryReply GetCustomerLoyaltyActivitySummary(GetCustomerLoyaltyActivitySummaryRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Returns customers selected by their last edit time. The customer store can be
        /// unreachable, so callers must handle ServerCommunicationException.
        /// </summary>
        [Exception(typeof (InvalidSessionException))]
        [Exception(typeof (ServerCommunicationException))]
        GetCustomersByLastEditTimeReply GetCustomersByLastEditTime(GetCustomersByLastEditTimeRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Gets the pay records for employee(s) in the given date range
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        GetEmployeePayRecordsReply GetEmployeePayRecords(GetEmployeePayRecordsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Reads a single historical order.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        GetHistoricalOrderReply GetHistoricalOrder(GetHistoricalOrderRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Reads historical orders. It raises OfflineUnavailableException when this data cannot be
        /// served offline.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(OfflineUnavailableException))]
        GetHistoricalOrdersReply GetHistoricalOrders(GetHistoricalOrdersRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Gets the current InStore data set based on the last StateSyncPoint passed on the request.
        /// </summary>
        [Exception(typeof(NoSettingsException))]
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(StateLoadException))]
        [Exception(typeof(System.IO.InvalidDataException))]
        DataSet GetCurrentState(CurrentStateRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Reads deposit accounts for a location.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(LocationNotFoundException))]
        GetDepositsReply GetDeposits(GetDepositsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Gets the history summary for a deposit account.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(LocationNotFoundException))]
        GetDepositHistoryReply GetDepositHistory(GetDepositHistoryRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Gets the employee hours for the week.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(ServerCommunicationException))]
        GetEmployeeHoursForWeekReply GetEmployeeHoursForWeek(GetEmployeeHoursForWeekRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Reads the fingerprint data stored for an employee.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        GetEmployeeFingerprintReply GetEmployeeFingerprint(GetEmployeeFingerprintRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Gets a file from the terminal.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        GetFileReply GetFile(GetFileRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Reads one future-dated order. It raises InvalidOrderException when the order is not
        /// valid.
        /// </summary>
        [Exception(typeof(InvalidOrderException))]
        GetFutureDateOrderReply GetFutureDateOrder(GetFutureDateOrderRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Returns the future-dated orders matching the request as an Orders collection.
        /// </summary>
        Orders GetFutureDateOrders(GetFutureDateOrdersRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Gets the users current list of groups
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        Groups.Groups GetGroups(int timeout = 60 * 1000);

        /// <summary>
        /// Looks up a group domain by location. It is not available while offline.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(OfflineUnavailableException))]
        GetGroupDomainByLocationReply GetGroupDomainByLocation(GetGroupDomainByLocationRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Takes a group id directly and returns that group's locations.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        GroupLocationCollection GetGroupLocations(Guid groupId, int timeout = 60 * 1000);

        /// <summary>
        /// Returns the group locations related to the location in the request.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        GetGroupLocationsReply GetGroupLocationsForLocation(Pos.InStoreClientService.Message.GetGroupLocationsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Returns location summaries for a group.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        GetGroupLocationSummariesReply GetGroupLocationSummaries(GetGroupLocationSummariesRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Returns the promotions defined at group level.
        /// </summary>
        [Exception(typeof (InvalidSessionException))]
        Promotions GetGroupPromotions(GetGroupPromotionsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Returns an order summary for a group.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        GetGroupOrderSummaryReply GetGroupOrderSummary(GetGroupOrderSummaryRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Gets the group settings.
        /// </summary>
        /// <param name="request">Contains the information required to get the program settings.</param>
        /// <returns>The ProgramSettings object.</returns>
        [Exception(typeof (InvalidSessionException))]
        [Exception(typeof(LocationNotFoundException))]
        [Exception(typeof(GroupNotFoundException))]
        Pos.InStoreClientService.Data.GroupSettings GetGroupSettings(GetGroupSettingsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Reads a house account by its id.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        GetHouseAccountByIdReply GetHouseAccountById(GetHouseAccountByIdRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Reads a house account by its account number. The lookup can fail with
        /// ServerCommunicationException.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(ServerCommunicationException))]
        GetHouseAccountByNumberReply GetHouseAccountByNumber(GetHouseAccountByNumberRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Lists house accounts.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        GetHouseAccountsReply GetHouseAccounts(GetHouseAccountsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Lists the payments made to a house account.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        GetHouseAccountPaymentsReply GetHouseAccountPayments(GetHouseAccountPaymentsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Lists the charges made to a house account.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        GetHouseAccountChargesReply GetHouseAccountCharges(GetHouseAccountChargesRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Gets the Global settings.
        /// </summary>
        /// <returns>The GlobalSettings object.</returns>
        [Exception(typeof(InvalidSessionException))]
        [SerializeNull]
        GlobalSettings GetGlobalSettings(GetGlobalSettingsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Gets all the GL Export data from the LocationDaysState table for a Location over a range of dates
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        GLExportData GetGLExportData(Guid locationId, DateTime startDate, DateTime endDate, int timeout = (60*1000));

        /// <summary>
        /// Fetches an image. It raises ImageNotFoundException for an unknown image. The
        /// SerializeNull attribute also appears on the other lookups that can come back empty.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(ServerCommunicationException))]
        [Exception(typeof(ImageNotFoundException))]
        [SerializeNull]
        Image GetImage(GetImageRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Returns the current in-store topology. It raises OfflineUnavailableException when it
        /// cannot be synchronised.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(OfflineUnavailableException))]
        InStoreTopology.InStoreTopology SynchronizeInStoreTopology(SynchronizeInStoreTopologyRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Get the list of journal entries available on the server.
        /// </summary>
        /// <returns>Returns an array describing the available journal entries available on the server.</returns>
        [Exception(typeof(InvalidSessionException))]
        JournalEntryList GetJournalEntries(GetJournalEntriesRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Get the list of journal sequences available on the server.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        StateSourceSequences GetJournalEntrySequences(GetJournalEntrySequencesRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Returns the schedule for a given location for a given day.
        /// </summary>
        /// <param name="request">source identification to include approximation.</param>
        /// <returns>The schedule for a given location for a given day.</returns>
        [Exception(typeof(InvalidSessionException))]
        [SerializeNull]
        LaborScheduleDay GetLaborSchedule(GetLaborScheduleRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Gets the location.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>
        /// The location.
        /// </returns>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(LocationNotFoundException))]
        Location GetLocation(GetLocationRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Returns the settings for a location. It carries SerializeNull, so callers should be
        /// ready for a null result.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(LocationNotFoundException))]
        [SerializeNull]
        LocationSettings GetLocationSettings(GetLocationSettingsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Takes the same request type as GetLocationSettings but returns the external settings
        /// instead. A null result is allowed.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(LocationNotFoundException))]
        [SerializeNull]
        ExternalLocationSettings GetExternalLocationSettings(GetLocationSettingsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Lists loyalty awards. The lookup can fail with ServerCommunicationException.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(ServerCommunicationException))]
        GetLoyaltyAwardsReply GetLoyaltyAwards(GetLoyaltyAwardsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Reads the messaging configuration. This is the only call here that declares
        /// RequestTimeoutException, along with being unavailable offline.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(OfflineUnavailableException))]
        [Exception(typeof(RequestTimeoutException))]
        GetMessagingConfigurationReply GetMessagingConfiguration(GetMessagingConfigurationRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Forms a reasonably unique transaction number in a store by combining and coercing the terminal number and order number.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        short GetNextMerchantAccountTransactionNumber(GetNextMerchantAccountTransactionNumberRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Get the next Id to use for an Order.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        long GetNextOrderId(GetNextOrderIdRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Get the signature image for a given order payment Id.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        GetPaymentSignatureReply GetPaymentSignature(GetPaymentSignatureRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Return the publish packages available to be applied.
        /// </summary>
        [Exception(typeof (InvalidSessionException))]
        [Exception(typeof(LocationNotFoundException))]
        GetPendingPublishPackagesReply GetPendingPublishPackages(GetPendingPublishPackagesRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Gets the details of a given order (customer, table/seats, items & modifiers) with Expo and Prep Video Displays for print.
        /// If expo printing to a remote printer, identify printer device to retrieve expo settings.
        /// </summary>
        /// <param name="locationId">The location ID.</param>
        /// <param name="orderId">The order ID.</param>
        /// <returns>OrderBumpDetails. Details of the selected order.</returns>
        [Exception(typeof(InvalidSessionException))]
        OrderBumpDetails GetOrderBumpDetails(Guid locationId, long orderId, int timeout = 60 * 1000);

        /// <summary>
        /// Reads one shift. It raises InvalidShiftException for an unknown shift.
        /// </summary>
        [Exception(typeof (InvalidSessionException))]
        [Exception(typeof (InvalidShiftException))]
        [Exception(typeof(ServerCommunicationException))]
        GetShiftReply GetShift(GetShiftRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Lists shifts.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(ServerCommunicationException))]
        GetShiftsReply GetShifts(GetShiftsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Fetches a sound. A null result is allowed.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(ServerCommunicationException))]
        [SerializeNull]
        Sound GetSound(GetSoundRequest request, int timeout = 60 * 1000);
        
        /// <summary>
        /// Returns a signature of the current state, which can be used to compare state with the
        /// server without fetching all of it.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        StateSignature GetStateSignature(GetStateSignatureRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Finds a single-use promotion by its code. It raises
        /// SingleUsePromotionCodeAlreadyRedeemedException for a code that has been used, and
        /// SingleUsePromotionNotConfiguredException when single-use promotions are not configured.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(ServerCommunicationException))]
        [Exception(typeof(SingleUsePromotionCodeAlreadyRedeemedException))]
        [Exception(typeof(SingleUsePromotionNotConfiguredException))]
        GetSingleUsePromotionByCodeReply GetSingleUsePromotionByCode(GetSingleUsePromotionByCodeRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Takes a group id and a promotion id directly, and returns the codes for that single-use
        /// promotion.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        SingleUsePromotionCodes GetSingleUsePromotionCodes(Guid groupId, int singleUsePromotionId, int timeout = 60 * 1000);

        /// <summary>
        /// Same as GetSingleUsePromotionCodes, but each code also carries its redemption details.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        SingleUsePromotionCodesWithRedemptionInfo GetSingleUsePromotionCodesWithRedemptionInfo(GetSingleUsePromotionCodesWithRedemptionInfoRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Gets a list of the latest terminal states in the database.
        /// </summary>
        [Exception(typeof (InvalidSessionException))]
        GlobalTerminalStatusInfos GetAllTerminalStatuses(Guid groupId, int timeout = 60*1000);

        /// <summary>
        /// Reads one survey response.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        GetSurveyResponseReply GetSurveyResponse(GetSurveyResponseRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Lists survey responses.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        GetSurveyResponsesReply GetSurveyResponses(GetSurveyResponsesRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Reads the survey response for a customer.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        GetSurveyResponseByCustomerReply GetSurveyResponseByCustomer(GetSurveyResponseByCustomerRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Reads the survey response for an order.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        GetSurveyResponseByOrderReply GetSurveyResponseByOrder(GetSurveyResponseByOrderRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Gets a list of the latest terminal statuses in the database.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        GetTerminalStatusesReply GetTerminalStatuses(GetTerminalStatusesRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Validates a terminal based on configured Terminal and Location for the Terminal
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(GroupNotFoundException))]
        GetValidateNodeSettingsContextReply GetValidateNodeSettingsContext(GetValidateNodeSettingsContextRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Returns forecast conditions for a location on one business date.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        ForecastConditions GetWeather(Guid locationId, DateTime businessDate, int timeout = 60 * 1000);

        /// <summary>
        /// Reads web content.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        GetWebContentReply GetWebContent(GetWebContentRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Submit a hangup to the call control library for the given call.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        void HangupCall(HangupCallRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Submit a hold to the call control library for the given call.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(LineAlreadyHeldException))]
        void HoldCall(HoldCallRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Hold or unhold the selected items.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(ItemAlreadyHeldException))]
        [Exception(typeof(ItemSentException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(OrderItemNotFoundException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        void HoldItems(HoldItemsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Lock a party.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(OrderLockedException))]
        void LockParty(LockPartyRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Logs an employee in on this session. It raises MissingLibraryException when a required
        /// library is not present.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(MissingLibraryException))]
        LoginResult Login(LoginRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Logs an employee out. It raises EmployeeNotLoggedInException when the employee is not
        /// logged in.
        /// </summary>
        [Exception(typeof(EmployeeNotLoggedInException))]
        [Exception(typeof(InvalidEmployeeException))]
        void LogOut(LogoutRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Looks up customers by the criteria in the request. The lookup can fail with
        /// ServerCommunicationException.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(ServerCommunicationException))]
        LookupCustomerReply LookupCustomer(LookupCustomerRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Loyalty bulk adjustment. (Adjust loyalty balance for multiple accounts.)
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidLoyaltyAdjustmentReasonException))]
        LoyaltyBulkAdjustmentReply LoyaltyBulkAdjustment(LoyaltyBulkAdjustmentRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Makes a manual adjustment to a customer's loyalty balance.
        /// </summary>
        /// <param name="request">
        /// Contains details to the customer and adjustment.
        /// The reason must be valid, the amount must not be zero, and the customer must not be disabled.
        /// Positive amounts will add to the customer balance; negatives will reduce.
        /// </param>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(CustomerNotFoundException))]
        [Exception(typeof(CustomerDisabledException))]
        [Exception(typeof(InvalidLoyaltyAdjustmentReasonException))]
        void LoyaltyManualAdjustment(LoyaltyManualAdjustmentRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Makes the Cash Drawer public so it is unassigned.
        /// </summary>
        /// <exception cref="TerminalNotConnectedException">Thrown when the CashDrawer is not connected to a Terminal.</exception>
        [Exception(typeof(RestrictedRequestException))]
        [Exception(typeof(CashDrawerAlreadyPublicException))]
        [Exception(typeof(CashDrawerAlreadyAssignedException))]
        [Exception(typeof(CashDrawerAssignedInvalidEmployeeException))]
        [Exception(typeof(DeletedCashDrawerException))]
        [Exception(typeof(EmployeeAlreadyAssignedCashDrawerException))]
        [Exception(typeof(InvalidCashDrawerException))]
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(TerminalNotConnectedException))]
        void MakeCashDrawerPublic(MakeCashDrawerPublicRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Makes a list of items into a combo.
        /// </summary>
        /// <remarks>
        /// If the items are in a sent order they will not be sent to the expo screen until an order confirm has been sent.
        /// </remarks>
        /// <param name="request">Contains details about the order and its items.</param>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(StateValidationException))]
        void MakeCombo(MakeComboRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Modifies an order's additional data.
        /// </summary>
        [Exception(typeof(InvalidOrderException))]
        void ModifyOrderAdditionalData(ModifyOrderAdditionalDataRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Modifies the selected items by the information in the given OrderItem.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(OrderItemNotFoundException))]
        [Exception(typeof(CantRemoveModifiersForSentOrderException))]
        [Exception(typeof(ModifierSubstitutionFlowException))]
        [Exception(typeof(CrossGroupModifierSubstitutionException))]
        void ModifyOrderItem(ModifyOrderItemRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Create a new customer
        /// </summary>
        /// <remarks>
        /// Throws InvalidOperationException if the new customer request provides both a Pass Code and a Card.
        /// Throws InvalidOperationException if the new customer request provides a SetPin when there is no Pass Code.
        /// Throws InvalidOperationException if this client cannot add a customer.
        /// Throws InvalidCardNumberException if the customer being created has an Id number that matches an existing customer
        /// </remarks>
        /// <param name="request">request contains details of the customer to be created.</param>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(DuplicateEmailAddressException))]
        [Exception(typeof(InvalidCardNumberException))]
        NewCustomerReply NewCustomer(NewCustomerRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Create a new house account
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        NewHouseAccountReply NewHouseAccount(NewHouseAccountRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Moves the given items
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(InvalidItemException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        void MoveItems(MoveItemsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Moves a party to a different table.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidPartyException))]
        [Exception(typeof(TableAlreadySeatedException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(PartyTooSmallException))]
        [Exception(typeof(PartyTooLargeException))]
        void MoveParty(MovePartyRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Name an order.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(DuplicateOrderNameException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(InvalidLaneException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        void NameOrder(NameOrderRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Names a party.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(DuplicatePartyNameException))]
        [Exception(typeof(InvalidLaneException))]
        [Exception(typeof(InvalidPartyException))]
        [Exception(typeof(PartyClosedException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        void NameParty(NamePartyRequest request, int timeout = 60 * 1000);


        /// <summary>
        /// Create a new, empty Order.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidLaneException))]
        [Exception(typeof(InvalidTerminalException))]
        [Exception(typeof(LaneFullException))]
        NewOrderReply NewOrder(NewOrderRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Create a new party.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(DuplicatePartyNameException))]
        NewPartyReply NewParty(NewPartyRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Create a new tab.
        /// </summary>
        [Exception(typeof(InvalidEmployeeException))]
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(DuplicatePartyNameException))]
        [Exception(typeof(InvalidTerminalException))]
        NewTabReply NewTab(NewTabRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Opens the cash drawer.
        /// </summary>
        /// <param name="request">The cash drawer's id and its till's id is required.</param>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidCashDrawerException))]
        void OpenCashDrawer(OpenCashDrawerRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Opens stations.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidStationException))]
        [Exception(typeof(StationClosedException))]
        void OpenStations(OpenStationsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Opens a tab.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(TableOpenException))]
        [Exception(typeof(NoTablesExistException))]
        [Exception(typeof(InvalidTableException))]
        OpenTabReply OpenTable(OpenTableRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Orders a combo, performs a budget check if applicable.
        /// </summary>
        [Exception(typeof(EmployeeNotAssignedToDrawerException))]
        [Exception(typeof(EmployeeTerminatedException))]
        [Exception(typeof(InactivePromotionException))]
        [Exception(typeof(InvalidPromotionException))]
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(IneligibleItemException))]
        [Exception(typeof(InvalidEmployeeException))]
        [Exception(typeof(InvalidJobException))]
        [Exception(typeof(InvalidItemException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(ItemNotSelectedException))]
        [Exception(typeof(MustSelectItemException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(OrderEmptyException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(PromotionException))]
        [Exception(typeof(TooManyItemsException))]
        OrderComboReply OrderCombo(OrderComboRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Orders a Gift Card, performs a budget check if applicable.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(ItemNotGiftCardException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(InvalidItemException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        OrderGiftCardReply OrderGiftCard(OrderGiftCardRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Order items.
        /// </summary>
        /// <remarks>
        /// AutoCombine and AutoGroupPricing use the input OrderItem form while 
        /// ModifierSubstitution uses the modifier form to remain consistent with the features exposed in New Orders.
        /// There is currently a dependancy on the JSON data when performing AutoCombine because the Groups collection is unexposed
        ///    and the Quantity for combined items is set.  
        /// Either the Groups should be exposed or the ability to set Quantity & Combine should be available on the client side.
        /// Ex. 2 sodas for $8.58, combined to 1 for $4 & 1 for $4.58
        /// AutoGroupPricing would also rely on ModifierFixedPrice data
        /// </remarks>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidItemException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(ModifierSubstitutionFlowException))]
        [Exception(typeof(CrossGroupModifierSubstitutionException))]
        OrderItemsReply OrderItems(OrderItemsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Order modifiers for a given item.
        /// </summary>
        /// <remarks>
        /// AutoCombine and AutoGroupPricing use the input OrderItem form while 
        /// ModifierSubstitution uses the modifier form to remain consistent with the features exposed in New Orders.
        /// There is currently a dependancy on the JSON data when performing AutoCombine because the Groups collection is unexposed
        ///    and the Quantity for combined items is set.  
        /// Either the Groups should be exposed or the ability to set Quantity & Combine should be available on the client side.
        /// Ex. 2 sodas for $8.58, combined to 1 for $4 & 1 for $4.58
        /// AutoGroupPricing would also rely on ModifierFixedPrice data
        /// </remarks>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidItemException))]
        [Exception(typeof(InvalidParentItemException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(ModifierSubstitutionFlowException))]
        [Exception(typeof(CrossGroupModifierSubstitutionException))]
        OrderModifiersReply OrderModifiers(OrderModifiersRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Temporarily override configuration to return order confirmation data.
        /// </summary>
        /// <param name="request">Requested order id and return on confirm flag.</param>
        [Exception(typeof(InvalidSessionException))]
        void OverrideOrderConfirmationDisplay(OverrideOrderConfirmationDisplayRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Print an order.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        void PrintOrder(PrintOrderRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Processes a future-dated order. Restricted callers get RestrictedRequestException.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(RestrictedRequestException))]
        void ProcessFutureDateOrder(ProcessFutureDateOrderRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Promotes location settings. It raises LocationNotFoundException for an unknown location.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(LocationNotFoundException))]
        void PromoteLocationSettings(PromoteLocationSettingsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Moves a Cash Drawer from one Terminal to another.
        /// </summary>
        /// <exception cref="TerminalNotConnectedException">Thrown when the CashDrawer is not connected to a Terminal.</exception>
        [Exception(typeof(StateValidationException))]
        [Exception(typeof(RestrictedRequestException))]
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(TerminalNotConnectedException))]
        void ReassignCashDrawer(ReassignCashDrawerRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Recalls the given kitchen order if it is in the Bump Bar queue.
        /// </summary>
        /// <remarks>
        /// Kitchen order status updates will be passed on to E_E and Clock through state update notifications.
        /// </remarks>
        /// <param name="request">Contains the parameters needed to recall the order.</param>
        /// <exception cref="InvalidOrderException">Thrown if order is closed or doesn't exist.</exception>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        void RecallKitchenOrder(RecallKitchenOrderRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Receives a file sent to the server.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        void ReceiveFile(ReceiveFileRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Redeems a loyalty award. Redeeming the same award twice raises
        /// LoyaltyAwardAlreadyRedeemedException.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(LoyaltyAwardAlreadyRedeemedException))]
        [Exception(typeof(ServerCommunicationException))]
        void RedeemLoyaltyAward(RedeemLoyaltyAwardRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Redeems a single-use promotion code. It fails when the code is unknown, already
        /// redeemed, or not configured, and raises SingleUsePromotionPromotionIdMismatchException
        /// when the code belongs to a different promotion.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(ServerCommunicationException))]
        [Exception(typeof(SingleUsePromotionCodeAlreadyRedeemedException))]
        [Exception(typeof(SingleUsePromotionCodeNotFoundException))]
        [Exception(typeof(SingleUsePromotionNotConfiguredException))]
        [Exception(typeof(SingleUsePromotionPromotionIdMismatchException))]
        void RedeemSingleUsePromotionCode(RedeemSingleUsePromotionCodeRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Releases the selected items.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(ItemNotHeldException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(OrderItemNotFoundException))]
        void ReleaseItems(ReleaseItemsRequest request, int timeout = 60 * 1000);
	
        /// <summary>
        /// Removes the discount from the order with the given ID.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(ItemNotHeldException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(OrderDiscountNotFoundException))]
        [Exception(typeof(InvalidDiscountException))]
        [Exception(typeof(CannotRemoveSystemDiscountException))]
        void RemoveDiscounts(RemoveDiscountsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Removes the donation from the order with the given ID.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(OrderDonationNotFoundException))]
        [Exception(typeof(InvalidCharityException))]
        [Exception(typeof(CannotRemoveSystemDonationException))]
        void RemoveDonations(RemoveDonationsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Removes a house account sale charge from the given order.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(ValidationException))]
        void RemoveHouseAccountSale(RemoveHouseAccountSaleRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Removes the items with the given IDs from the given order.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(OrderItemNotFoundException))]
        [Exception(typeof(InvalidItemException))]
        void RemoveItems(RemoveItemsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Removes a loyalty activity record from the order's customer.
        /// </summary>
        /// <remarks>
        /// Counterpart method to AddLoyaltyActivity(AddLoyaltyActivityRequest request, int timeout = 60 * 1000).
        /// </remarks>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(ServerCommunicationException))]
        [Exception(typeof(CustomerNotFoundException))]
        [Exception(typeof(CustomerDisabledException))]
        [Exception(typeof(InvalidOrderException))]
        void RemoveLoyaltyActivity(RemoveLoyaltyActivityRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Removes modifiers from the given item.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(InvalidItemException))]
        [Exception(typeof(InvalidParentItemException))]
        [Exception(typeof(CantRemoveModifiersForSentOrderException))]
        [Exception(typeof(ModifierSubstitutionFlowException))]
        [Exception(typeof(CrossGroupModifierSubstitutionException))]
        RemoveModifiersReply RemoveModifiers(RemoveModifiersRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Removes the deposit from the order with the given ID.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(OrderDepositNotFoundException))]
        void RemoveOrderDeposits(RemoveOrderDepositsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Removes a party from the wait list.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidPartyException))]
        [Exception(typeof(InvalidWaitListEntryException))]
        [Exception(typeof(PartyClosedException))]
        void RemovePartyFromWaitList(RemovePartyFromWaitListRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Removes payment adjustments. This is the reverse of AdjustPayment, and the result comes
        /// back in the reply.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(StateValidationException))]
        RemovePaymentAdjustmentsReply RemovePaymentAdjustments(RemovePaymentAdjustmentsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Removes the payment from the order with the given ID.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(InvalidTenderException))]
        void RemovePayments(RemovePaymentsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Removes the promotion from the order with the given ID.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(OrderPromotionNotFoundException))]
        void RemovePromotions(RemovePromotionsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Removes the surcharge from the order with the given ID.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(OrderSurchargeNotFoundException))]
        [Exception(typeof(InvalidSurchargeException))]
        void RemoveSurcharges(RemoveSurchargesRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Reopen a given order.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(InvalidEmployeeException))]
        [Exception(typeof(InvalidJobException))]
        [Exception(typeof(OrderOpenException))]
        [Exception(typeof(InvalidPartyException))]
        void ReopenOrder(ReopenOrderRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Repeats the selected items.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(OrderItemNotFoundException))]
        [Exception(typeof(ItemUnavailableException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        void RepeatItems(RepeatItemsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Repeats the selected combo items.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(OrderItemNotFoundException))]
        [Exception(typeof(ItemUnavailableException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        void RepeatCombos(RepeatCombosRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Replaces the customer's Card with a new one
        /// </summary>
        /// <remarks>
        /// Throws CustomerNotFoundException if the customer cannot be found.
        /// </remarks>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(CustomerNotFoundException))]
        void ReplaceCustomerCard(ReplaceCustomerCardRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Replaces an item on an order from one menu item to another.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(InvalidItemException))]
        [Exception(typeof(OrderItemNotFoundException))]
        [Exception(typeof(ItemSentException))]
        [Exception(typeof(ItemUnavailableException))]
        void ReplaceItem(ReplaceItemRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Runs a report. It raises InvalidReportTypeException for an unknown report type, and a
        /// null reply is allowed.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(ServerCommunicationException))]
        [Exception(typeof(InvalidReportTypeException))]
        [SerializeNull]
        ReportReply Report(ReportRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Report that a card transaction has been processed.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        void ReportCardTransactionProcessed(CardTransactionProcessedRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Reports an error from the maintenance service to the server.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        void ReportMaintenanceServiceError(ReportMaintenanceServiceErrorRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Reports a state error to the server.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        void ReportStateError(ReportStateErrorRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Changes the routing for the given expo printer.
        /// </summary>
        /// <param name="request">Contains the data to perform the change.</param>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidPrinterException))]
        void ReroutePrinter(ReroutePrinterRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Reroutes a print job.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        ReroutePrintJobReply ReroutePrintJob(ReroutePrintJobRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Reroutes the KDS, recalling the stored order for that KDS to the combined queue.
        /// </summary>
        /// <remarks>
        /// Kitchen order status updates will be passed on to E_E and Clock through state update notifications.
        /// </remarks>
        /// <param name="request">Contains the parameters needed to reroute the order.</param>
        /// <exception cref="InvalidKitchenQueueException">Thrown if kitchen queue is for expo.</exception>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(RestrictedRequestException))]
        [Exception(typeof(InvalidKitchenQueueException))]
        [Exception(typeof(InvalidTerminalException))]
        void RerouteKitchenDisplay(RerouteKitchenDisplayRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Reroutes the kitchen queue for the specified order.
        /// </summary>
        /// <remarks>
        /// Kitchen order status updates will be passed on to E_E and Clock through state update notifications.
        /// </remarks>
        /// <param name="request">Contains the parameters needed to reroute the order.</param>
        /// <exception cref="InvalidKitchenQueueException">Thrown if kitchen queue is for expo.</exception>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(RestrictedRequestException))]
        [Exception(typeof(InvalidKitchenQueueException))]
        void RerouteKitchenQueue(RerouteKitchenQueueRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Reverses the payment corresponding to the order deposit.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(OrderDepositNotFoundException))]
        void ReverseOrderDeposit(ReverseOrderDepositRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Process a scheduled item immediately but outside the regular scheduler thread constraint. e.g. EndOfDay
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(ServerCommunicationException))]
        [Exception(typeof(OpenOrdersAtEodException))]
        [Exception(typeof(CreditCardException))]
        [Exception(typeof(CardProcessorCommunicationException))]
        void RunScheduledItem(RunScheduledItemRequest request, int timeout = 3600000); // 1 hour

        /// <summary>
        /// Fires all current items for an order to the kitchen.
        /// </summary>
        /// <param name="request">Contains the order ID.</param>
        /// <exception cref="InvalidOrderException">Thrown if order is closed or doesn't exist.</exception>
        /// <exception cref="InvalidKitchenOrderException">Thrown if there is a missing kitchen order.</exception>
        /// <exception cref="InvalidKitchenQueueException">Thrown if there is a missing kitchen queue.</exception>
        /// <exception cref="InvalidKitchenVideoGroupException">Thrown if the kitchen queue is the wrong type.</exception>
        /// <exception cref="InvalidTerminalException">Thrown if there is a missing terminal.</exception>
        [Exception(typeof(InvalidSessionException))]
        void RushKitchenOrder(RushKitchenOrderRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Saves a Card on file to a Party.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidPartyException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        void SaveCardToParty(SaveCardToPartyRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Saves an employee's consent for fingerprint use.
        /// </summary>
        void SaveFingerprintConsent(SaveFingerprintConsentRequest request, int timeout = 60 * 1000);
        /// <summary>
        /// Saves a tab. It raises DuplicatePartyNameException when another party already has the
        /// name.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(DuplicatePartyNameException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        void SaveTab(SaveTabRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Marks a party as seated.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidPartyException))]
        [Exception(typeof(TableAlreadySeatedException))]
        [Exception(typeof(PartyTooSmallException))]
        [Exception(typeof(PartyTooLargeException))]
        void SeatParty(SeatPartyRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Send Customer Password hash to email 
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(CustomerNotFoundException))]
        void SendCustomerPasswordKey(SendCustomerPasswordKeyRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Sends an email built from a template.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        void SendEmailTemplate(SendEmailTemplateRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Sends an order.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(OrderContainsDeferredItemsException))]
        void SendOrder(SendOrderRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Sends the confirm message for sending an order.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        void SendOrderConfirmation(SendOrderConfirmationRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Sends the given items to the given lane identifier.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidLaneException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        void SendOrderItems(SendOrderItemsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Sends every order in a party. It fails when the party is invalid or closed.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidPartyException))]
        [Exception(typeof(PartyClosedException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        void SendParty(SendPartyRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Send reminder email for a future order.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(NotFutureOrderException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(FutureOrdersNotEnabledException))]
        [Exception(typeof(ServerCommunicationException))]
        SendReminderEmailReply SendReminderEmail(SendReminderEmailRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Send Account Creation details for the given query object to the given destination email address.
        /// Not to be used for password reset.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(SendUserAccountDetailsException))]
        void SendUserAccountDetails(SendUserAccountDetailsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Send User Password hash to email or sms.
        /// Don't use it for send email mulitple time.
        /// Because current key will be deactive.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(SendUserPasswordKeyException))]
        int SendUserPasswordKey(UserPasswordResetInfo resetInfo, int timeout = 60 * 1000);

        /// <summary>
        /// Set Order Destination and send it to the kitchen.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(InvalidDestinationForJobException))]
        [Exception(typeof(InvalidEmployeeException))]
        [Exception(typeof(InvalidJobException))]
        void SendWithDestination(SendWithDestinationRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Set delivery order flag to true/false for an existing order.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(OrderSentException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        void SetDeliveryOrder(SetDeliveryOrderRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Adds new credential to an employee.
        /// </summary>
        void SetEmployeeCredential(SetEmployeeCredentialRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Set or unset future order flag to true/false for an existing order.
        /// </summary>
        /// <remarks>
        /// Throws OriginatingTerminalInaccessibleException if the terminal that originated the request is offline.
        /// Throws InvalidOrderException if the Id of the order is zero or another order with the same Id cannot be found.
        /// Throws InvalidPartyException if the party associated with the order's id is zero or the party cannot be found.
        /// </remarks>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(InvalidPartyException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(OrderSentException))]
        void SetFutureOrder(SetFutureOrderRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Configure default future order values.
        /// </summary>
        /// <param name="request">Contains details on the selected order.</param>
        [Exception(typeof(InvalidSessionException))]
        void SetFutureOrderParameters(SetFutureOrderParametersRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Sets the guest count for a party.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidPartyException))]
        [Exception(typeof(PartyClosedException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        void SetGuestCount(SetGuestCountRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Sets the item note for a given OrderItem in the server state.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(OrderItemNotFoundException))]
        [Exception(typeof(ItemSentException))]
        void SetItemNote(SetItemNoteRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Sets login details for an employee. It raises InvalidEmployeeException for an unknown
        /// employee.
        /// </summary>
        [Exception(typeof(InvalidEmployeeException))]
        [Exception(typeof(StateValidationException))]
        void SetLogin(SetLoginRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Set Order Destination.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(InvalidDestinationForJobException))]
        [Exception(typeof(InvalidEmployeeException))]
        [Exception(typeof(InvalidJobException))]
        void SetOrderDestination(SetOrderDestinationRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Sets or removes the pager data for a given party.
        /// </summary>
        /// <remarks>
        /// Throws InvalidPartyException if request supplies a party with an id of zero or if the party cannot be found.
        /// </remarks>
        [Exception(typeof(InvalidPartyException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        void SetPartyContactData(SetPartyContactDataRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Sets the section for the terminal.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidTerminalException))]
        [Exception(typeof(InvalidDestinationForJobException))]
        void SetSection(SetSectionRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Updates the tax exempt status for a location and an order
        /// </summary>
        /// <param name="request">Contains the tax exempt status to set</param>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(OrderClosedException))]
        void SetTaxExempt(SetTaxExemptRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Splits an order item. It is the counterpart of CombineSplitOrderItem.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(StateValidationException))]
        void SplitOrderItem(SplitOrderItemRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Starts an employee's break. The employee must be clocked in, logged in, and not already
        /// on a break.
        /// </summary>
        [Exception(typeof(RestrictedRequestException))]
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidEmployeeException))]
        [Exception(typeof(NotClockedInException))]
        [Exception(typeof(EmployeeNotLoggedInException))]
        [Exception(typeof(EmployeeOnBreakException))]
        void StartBreak(StartBreakRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Submit the location publish package response to the server.
        /// </summary>
        /// <param name="request">The location publish package response submitted by the terminal.</param>
        /// <exception cref="LocationNotFoundException">If the location is not found.</exception>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(LocationNotFoundException))]
        SubmitLocationPublishPackageResponseReply SubmitLocationPublishPackageResponse(SubmitLocationPublishPackageResponseRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Submit the location validate package response to the server.
        /// </summary>
        /// <param name="request">The location validate package response submitted by the terminal.</param>
        /// <exception cref="LocationNotFoundException">If the location is not found.</exception>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(LocationNotFoundException))]
        SubmitLocationValidatePackageResponseReply SubmitLocationValidatePackageResponse(SubmitLocationValidatePackageResponseRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Substitutes the combo component with a menu item.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(InvalidOrderItemException))]
        [Exception(typeof(InvalidItemException))]
        [Exception(typeof(OrderSentException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        void SubstituteComboComponent(SubstituteComboComponentRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Synchronize data on the server side.
        /// </summary>
        /// <returns>Return the information required to perform a synchronization.</returns>
        [Exception(typeof(InvalidSessionException))]
        SynchronizationGroups SynchronizeData(SynchronizeDataRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Synchronises local data that is not part of the state.
        /// </summary>
        [Exception(typeof (InvalidSessionException))]
        SynchronizeLocalNonStateDataReply SynchronizeLocalNonStateData(SynchronizeLocalNonStateDataRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Synchronizes the client and server state.
        /// </summary>
        /// <param name="request">Contains details regarding the synchronization request.</param>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(StateLoadException))]
        [Exception(typeof(System.IO.InvalidDataException))]
        [Exception(typeof(SynchronizationException))]
        void SynchronizeState(SynchronizeStateRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Switches paid expo sequencing on or off.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(ValidationException))]
        void TogglePaidExpoSequencing(TogglePaidExpoSequenceRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Transfers the given items to the new order
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(InvalidOrderItemException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(InvalidEmployeeException))]
        void TransferItems(TransferItemsRequest request, int timeout = 60 * 1000);

        /// <summary>  
        /// Transfers a party to another table.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidPartyException))]
        [Exception(typeof(InvalidEmployeeException))]
        [Exception(typeof(InvalidJobException))]
        [Exception(typeof(NotClockedInException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        void TransferParties(TransferPartiesRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Undoes an employee checkout.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(RestrictedRequestException))]
        [Exception(typeof(StateValidationException))]
        void UndoCheckout(UndoCheckoutRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Unpays (marks as unredeemed) a Single Use Promotion Code.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(ServerCommunicationException))]
        [Exception(typeof(SingleUsePromotionNotConfiguredException))]
        [Exception(typeof(SingleUsePromotionCodeNotFoundException))]
        void UnredeemSingleUsePromotionCode(UnredeemSingleUsePromotionCodeRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Unassigns the Cash Drawer currently associated with the Terminal and cleans up the Till.
        /// </summary>
        /// <exception cref="TerminalNotConnectedException">Thrown when the CashDrawer is not connected to a Terminal.</exception>
        [Exception(typeof(StateValidationException))]
        [Exception(typeof (RestrictedRequestException))]
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(TerminalNotConnectedException))]
        void UnassignCashDrawer(UnassignCashDrawerRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Unassign a customer from an order.
        /// </summary>
        /// <remarks>
        /// Throws InvalidOrderException if the given order is invalid for some reason.
        /// Throws NoCustomerAssignedException if the order does not have an customers.
        /// </remarks>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof (NoCustomerAssignedException))]
        void UnassignCustomer(UnassignCustomerRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Un-Bumps an item back from either the Bump Bar or Prep Screen to the Kitchen Screen.
        /// </summary>
        /// <remarks>
        /// Passing a KitchenOrderId and KitchenOrderItemId of zero chooses the first correctly sized group of the last group of kitchen order items for the specified order item.
        /// </remarks>
        /// <param name="request">request provides the id's for the order, kitchen order, kitchen order item, kitchen queue, and terminal</param>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(InvalidOrderItemException))]
        [Exception(typeof(InvalidKitchenOrderException))]
        [Exception(typeof(InvalidKitchenQueueException))]
        [Exception(typeof(InvalidTerminalException))]
        void UnBumpItem(UnBumpItemRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Updates a customer's information.
        /// </summary>
        /// <param name="request">Contains new information for the customer.</param>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(DuplicateEmailAddressException))]
        [Exception(typeof(ServerCommunicationException))]
        void UpdateCustomer(UpdateCustomerRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Upserts a deposit account.
        /// </summary>
        /// <remarks>
        /// Inserts the deposit account if the request did not supply an id that already belongs to a deposit account. Otherwise updates the deposit account.
        /// Throws InvalidDepositAmountException if the deposit's type is "DEDUCT_FROM_FUTURE_SUBTOTAL" while its amount is zero or negative.
        /// Throws InvalidDepositTypeException if the deposit's type is "DEDUCT_FROM_FUTURE_ORDER" while its amount is positive.
        /// </remarks>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(LocationNotFoundException))]
        [Exception(typeof(InvalidDepositAmountException))]
        [Exception(typeof(InvalidDepositTypeException))]
        void UpsertDeposit(UpsertDepositRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Upserts a survey response.
        /// </summary>
        /// <remarks>
        /// Inserts the survey if the request did not supply an id that already belongs to a survey response. Otherwise updates the survey response.
        /// </remarks>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(DuplicateSurveyResponseException))]
        Guid UpsertSurvey(Guid groupId, SurveyResponse surveyResponse, int timeout = 60 * 1000);

        /// <summary>
        /// Notifies the call control library to update the status of a call
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        void UpdateCallerIdStatus(UpdateCallerIdStatusRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Updates any data used at the end of the day.
        /// </summary>
        /// <remarks>
        /// This method is only called on master terminals (feature licensed).
        /// Throws OfflineUnavailableException if the server is offline.
        /// Throws TransportDisconnectedException if the underlying transport is disconnected.
        /// </remarks>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(OfflineUnavailableException))]
        [Exception(typeof(TransportDisconnectedException))]
        void UpdateForEndOfDay(UpdateForEndOfDayRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Updates a group location. It raises LocationNotFoundException for an unknown location.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(LocationNotFoundException))]
        void UpdateGroupLocation(UpdateGroupLocationRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Updates a house account.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        void UpdateHouseAccount(UpdateHouseAccountRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Updates a shift. It raises ShiftOverlapsWithEmployeeShiftsException when the new times
        /// overlap another of the employee's shifts.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(EmployeeLoggedInException))]
        [Exception(typeof(InvalidShiftException))]
        [Exception(typeof(ShiftOverlapsWithEmployeeShiftsException))]
        void UpdateShift(UpdateShiftRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Updates the status of a table. It raises InvalidTableException for an unknown table.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidTableException))]
        void UpdateTableStatus(UpdateTableStatusRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Updates the state in the database.
        /// </summary>
        /// <remarks>
        /// Throws OfflineUnavailableException if the server is offline.
        /// Throws TransportDisconnectedException if the underlying transport is disconnected.
        /// </remarks>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(OfflineUnavailableException))]
        [Exception(typeof(TransportDisconnectedException))]
        void UpdateTerminalEndpointConnectivityStatus(UpdateTerminalEndpointConnectivityStatusRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Updates a terminal's status to the server.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        void UpdateTerminalStatus(UpdateTerminalStatusRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Updates the future order.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        [Exception(typeof(FutureOrderAlreadyInEditModeException))]
        [Exception(typeof(FutureOrderNotInEditModeException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(OrderSentException))]
        [Exception(typeof(NotFutureOrderException))]
        [Exception(typeof(OrderClosedException))]
        void UpdateFutureOrder(UpdateFutureOrderRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Update the availability for menu items on the master.
        /// </summary>
        [Exception(typeof(RestrictedRequestException))]
        [Exception(typeof(InvalidSessionException))]
        void UpdateItemAvailability(UpdateItemAvailabilityRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Sets the items in an order as voided or not.
        /// </summary>
        /// <remarks>
        /// True sets the items as voided and false restores them to normal.
        /// </remarks>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(OrderClosedException))]
        [Exception(typeof(OrderItemNotFoundException))]
        [Exception(typeof(ItemNotSelectedException))]
        [Exception(typeof(OriginatingTerminalInaccessibleException))]
        void VoidItems(VoidItemsRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Skims cash from a till. It raises InvalidTillException for an unknown till and
        /// TerminalNotConnectedException when the terminal is not connected.
        /// </summary>
        [Exception(typeof(InvalidTillException))]
        [Exception(typeof(TerminalNotConnectedException))]
        [Exception(typeof(ValidationException))]
        void SkimCash(SkimCashRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Reprints the chit of an order.
        /// </summary>
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(InvalidSessionException))]
        void RePrintOrderChit(RePrintOrderChitRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Saves the manual sort order of the expo screen.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        void SaveManualExpoSortOrder(SaveManualExpoSortOrderRequest request, int timeout = 60 * 1000);

        /// <summary>
        /// Moves an order to another lane.
        /// </summary>
        [Exception(typeof(InvalidSessionException))]
        [Exception(typeof(InvalidOrderException))]
        [Exception(typeof(InvalidLaneException))]
        void ChangeOrderLane(ChangeOrderLaneRequest request, int timeout = 60 * 1000);
    }
}
