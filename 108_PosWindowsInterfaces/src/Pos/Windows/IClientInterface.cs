/*
 * Declares the terminal client's view of the store. It gives read access to the current employee,
 * terminal, lane, location, settings and connection state. It also declares calls that begin and
 * end a session, log users in, build, change, send and close orders, take and adjust payments, run
 * cash drawers and the time clock, and synchronize data. Order calls take the order as a long
 * orderId, matching what AddOrder and GenerateNextOrderId return, and take item sets as IdList.
 * SessionBegun hands listeners a BeginSessionResult, the type that BeginSession returns and
 * LastBeginSessionResult exposes.
 */
using System;
using System.Collections.Generic;

using Microsoft.Extensions.Logging;

using Syrator;
using Syrator.Foundation;
using Pos.Clients;
using Pos.State;
using Pos.InStoreClientService.Data;
using Pos.InStoreClientService.Message;
using Pos.InStoreTopology;
using Pos.Synchronization;
using Pos.Synchronization.Fingerprint;
using Pos.State.Interfaces;
using Pos.Global.Settings;
using Pos.Settings;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Processing;
using Pos.State.Ordering;
using Pos.State.Kitchen;
using Pos.State.Terminal;
using Pos.Loyalty;
using Pos.Historical;
using Pos.Ordering;
using Pos.Windows.Enums;
using Pos.GeoCoding;
using Pos.Messages;
using Pos.Windows.Interfaces;
using Terminal = Pos.Clients.Terminal;
using TerminalType = Pos.Clients.TerminalType;
using DiscountSource = Pos.State.Ordering.DiscountSource;
using PaymentSource = Pos.State.Ordering.PaymentSource;

namespace Pos.Windows
{
    public interface IClientInterface
    {
        /// <summary>
        /// Context, GlobalSettings, GroupSettings, LocationId, LoggerFactory and Parties are the
        /// only settable properties; the rest are read-only.
        /// </summary>
        IDataSetContext Context { get; set; }

        Employee CurrentEmployee { get; }

        /// <summary>
        /// Exposed alongside CurrentEmployee as a plain int, the same type the employeeId
        /// parameters below take.
        /// </summary>
        int CurrentEmployeeId { get; }

        EmployeeState CurrentEmployeeState { get; }

        int CurrentLaneId { get; }

        LocationType CurrentLocationType { get; }

        Terminal CurrentTerminal { get; }

        int CurrentTerminalId { get; }

        GlobalSettings GlobalSettings { get; set; }

        GroupSettings GroupSettings { get; set; }

        /// <summary>
        /// IsConnected, IsConnectedToDataCenter and IsSecondaryConnectedToServiceHost are separate
        /// read-only flags, and the interface ties none of them to another.
        /// </summary>
        bool IsConnected { get; }

        bool IsConnectedToDataCenter { get; }

        bool IsSecondaryConnectedToServiceHost { get; }

        BeginSessionResult LastBeginSessionResult { get; }

        /// <summary>
        /// LocationId is a Guid, the same type GetFeatureFlags takes as its locationId.
        /// </summary>
        Guid LocationId { get; set; }

        ILoggerFactory LoggerFactory { get; set; }

        OrderIdGenerator OrderIdGenerator { get; }

        Parties Parties { get; set; }

        ILocationSettings Settings { get; }

        IState State { get; }

        string StoreId { get; }

        bool UsesVirtualConnection { get; }

        /// <summary>
        /// Listeners receive SessionBegunEventArgs, whose single property is the
        /// BeginSessionResult.
        /// </summary>
        event EventHandler<SessionBegunEventArgs> SessionBegun;

        /// <summary>
        /// Returns a long, the type used for every orderId parameter in this interface.
        /// </summary>
        long GenerateNextOrderId();

        void AddLoyaltyActivity(Guid customerId, List<LoyaltyPlanActivity> loyaltyPlanActivities, OrderLoyaltyActivity orderLoyaltyActivity, bool sendCustomerEmails);

        /// <summary>
        /// Takes the party and the lane and returns a long; AutoSplitOrderBySeat takes the same
        /// pair.
        /// </summary>
        long AddOrder(long partyId, int laneId);

        void AddPreviousDaysKitchenOrders(PersistedKitchenOrders persistedKitchenOrders);

        /// <summary>
        /// The signature allows a null amount, while tip must always be supplied;
        /// terminalTransactionNumber is a short, so its values run from -32768 to 32767.
        /// </summary>
        void AdjustPayment(long orderId, int paymentId, int tillNumber, decimal? amount, decimal tip, string newReferenceNumber, short terminalTransactionNumber, AdjustPaymentInfo additionalInfo);

        /// <summary>
        /// Takes both an amount and a percent, along with approverEmployeeId, forEmployeeId, a
        /// loyalty award id and an external loyalty account, in one call, and returns an int.
        /// </summary>
        int ApplyDiscount(long orderId, int discountId, decimal amount, decimal percent, IdList orderItemIds, string name, Guid customerId, int approverEmployeeId, int forEmployeeId, int loyaltyAwardId, DiscountSource source, string externalLoyaltyAccount);

        /// <summary>
        /// Defaults in an interface declaration are bound at the call site. A call through
        /// IClientInterface that omits the last three arguments therefore passes null,
        /// PaymentSource.Default and false, whatever the implementation declares.
        /// </summary>
        int ApplyPayment(long orderId, int tenderId, decimal amount, decimal tip, int tillNumber, ApplyPaymentInfo additionalInfo = null, PaymentSource paymentSource = PaymentSource.Default, bool endOfDayTriggered = false);

        int AssignCashDrawer(int employeeId, int cashDrawerId, decimal dStartingBank, int tillNumber, int terminalId);

        /// <summary>
        /// This overload takes only the account number; the next one adds a
        /// CustomerIdentificationMethod.
        /// </summary>
        void AssignCustomer(long orderId, string accountNumber);

        void AssignCustomer(long orderId, string accountNumber, CustomerIdentificationMethod identificationMethod);

        void AssignDeliveryOrder(long orderId, int driverEmployeeId);

        void AutoSplitOrderBySeat(long partyId, int laneId);

        void BeginRefund(long orderId, int refundReasonId);

        /// <summary>
        /// Takes a byte array token, the terminal type and a short number; the result type matches
        /// LastBeginSessionResult and the SessionBegun payload.
        /// </summary>
        BeginSessionResult BeginSession(byte[] token, TerminalType type, short number, bool enableSessionOverride, SystemInformation systemInformation);

        void BreakCombo(long orderId, int orderItemId);

        bool CanAttemptToPlaySoundForOrder(long orderId);

        /// <summary>
        /// Takes several party ids at once as a List of long.
        /// </summary>
        void CancelTransferringParties(List<long> partyIds);

        void CashDrawerPaidInOut(
            int tillNumber,
            decimal amount,
            int pettyAccountId,
            bool printChit,
            string description);

        void ChangeLane(int targetTerminalId, int laneId);

        void ChangeLoadBalanceOverride(int kitchenQueueId, int loadBalanceOverrideId, bool hasEndTime);

        /// <summary>
        /// Takes laneId before orderId, the reverse of most order calls here.
        /// </summary>
        void ChangeOrderLane(int laneId, long orderId);

        void ChargeHouseAccount(string accountNumber, decimal amount, long orderId, int paymentId);

        bool CheckJournalEntryForUnprocessedEvents();

        /// <summary>
        /// endOfDayTriggered defaults to false here and in ApplyPayment, ClockOut, CloseOrder,
        /// SendOrder and SetFutureOrder; this declaration fixes the default for calls made through
        /// the interface.
        /// </summary>
        void Checkout(int employeeId, int tillNumber, decimal declaredCash, decimal overShort, int approverEmployeeId, bool printReport, CheckoutType checkoutType, bool endOfDayTriggered = false);

        void ClearOrderAdditionalData(long orderId, string key);

        void ClearOrder(long orderId);

        /// <summary>
        /// ClockIn returns a byte, so its result fits in 0 to 255.
        /// </summary>
        byte ClockIn(int employeeId, int jobId);

        void ClockOut(int employeeId, decimal declaredTips, bool endOfDayTriggered = false);

        /// <summary>
        /// Unlike most order calls, the employee id comes before orderId; the last five parameters
        /// are optional, defaulting to 0, null, null, false and false.
        /// </summary>
        void CloseOrder(
          int invokedByEmployeeId,
            long orderId,
            int tillNumberUsedByEmployeeClosingOrder,
            int approvingEmployeeId = 0,
            NameValuePairs orderAdditionalData = null,
            IEnumerable<OrderItemAdditionalDataChange> orderItemAdditionalDataChanges = null,
            bool wasLoyaltyProcessed = false,
            bool endOfDayTriggered = false);

        void EditCheckout(int tillNumber, decimal declaredCash);

        void EndBreak(int employeeId);

        void EndSession();

        int GetCurrentEmployeeTillNumber();

        void GetCurrentState();

        LoyaltyActivitySummary GetCustomerLoyaltyActivitySummary(Guid customerId, int loyaltyCardId, long orderId);

        DataSet GetDataSet();

        Employee GetEmployee(int employeeId);

        Pos.Synchronization.Fingerprint.FingerprintData GetEmployeeFingerprint(int employeeId);

        EmployeeState GetEmployeeState(int employeeId);

        /// <summary>
        /// excludePublic defaults to false; TryGetTillForTender instead takes EmployeeTillOptions
        /// flags, in which ExcludePublic has value 2.
        /// </summary>
        int GetEmployeeTillNumber(int employeeId, int terminalId, bool excludePublic = false);

        IEnumerable<Till> GetEmployeeUnassignedTills(EmployeeState employeeState);

        Dictionary<string, FeatureFlag> GetFeatureFlags(Guid locationId);

        GetFrontendServiceSecurityTokenReply GetFrontendServiceSecurityToken();

        /// <summary>
        /// Filters by a DateRange and a list of FutureDateOrderStatus values; DateRange is also
        /// what GetPayPeriodDateRange returns.
        /// </summary>
        Orders GetFutureDateOrders(DateRange dateRange, List<FutureDateOrderStatus> statuses);

        string GetOrderName(Order order);

        GlobalSettings GetGlobalSettings(int version);

        /// <summary>
        /// maxCount is a byte, so at most 255 orders can be requested.
        /// </summary>
        HistoricalOrders GetHistoricalOrders(Guid customerId, OrderSort sort, byte maxCount);

        HouseAccount GetHouseAccountByNumber(string accountNumber);

        LaborScheduleDay GetLaborSchedule(DateTime businessDate);

        LoyaltyAwards GetLoyaltyAwards(Guid customerId, bool includeRedeemedRewards);

        GetMessagingConfigurationReply GetMessagingConfiguration();

        IOrderConfirmationDisplay GetOrderConfirmationDisplay(int id);

        IOrderConfirmationDisplays GetOrderConfirmationDisplays();

        /// <summary>
        /// Takes one ocdId; GetOrderConfirmationDisplaySettings returns a list of the same options
        /// type.
        /// </summary>
        OrderConfirmationDisplayOptions GetOrderConfirmationDisplaySetting(int ocdId);

        List<OrderConfirmationDisplayOptions> GetOrderConfirmationDisplaySettings();

        DateRange GetPayPeriodDateRange(DateTime businessDate);

        SingleUsePromotionId GetSingleUsePromotionByCode(string code, SingleUsePromotionProcessor processor);

        /// <summary>
        /// Two overloads: one without arguments and one for a given business date.
        /// </summary>
        StateSignature GetStateSignature();

        StateSignature GetStateSignature(DateTime businessDate);

        Terminals GetTerminals();

        GetValidateNodeSettingsContextReply GetValidateNodeSettingsContext();

        void Initialize(TerminalType terminalType);

        bool IsCurrentTerminalClaimingOcd(int ocdId);
        /// <summary>
        /// Overloads: one without arguments and one with an explicit terminalId.
        /// </summary>
        bool IsTerminalExcludedFromTopology();

        bool IsTerminalExcludedFromTopology(int terminalId);

        bool LoadTerminalStatuses();
        /// <summary>
        /// Login comes in two overloads, one with a string password and one with a byte array
        /// credential; both default authenticateOnly to false and return LoginResult.
        /// </summary>
        LoginResult Login(LoginType type, string password, bool authenticateOnly = false);

        LoginResult Login(LoginType type, byte[] credentials, bool authenticateOnly = false);

        void LogoutUser(int employeeId);

        void MakeCashDrawerPublic(int cashDrawerId, decimal dStartingBank, int terminalId);

        void MakeCombo(long orderId, OrderItem compositeItem, List<OrderItem> componentItems);

        /// <summary>
        /// Positional parameters with mixed numeric widths: quantity is a short, weight a decimal,
        /// and person an sbyte from -128 to 127. menuItemId and additionalData are optional,
        /// defaulting to 0 and null. Returns an IdList.
        /// </summary>
        IdList OrderItems(
            long orderId,
            int itemId,
            string description,
            string specialMessage,
            decimal price,
            short quantity,
            decimal weight,
            sbyte person,
            OrderItemModifiers modifiers,
            DeferredModifiers deferredModifiers,
            int compositeOrderItemId,
            int compositeComponentId,
            string cardNumber,
            int menuItemId = 0,
            NameValuePairs additionalData = null);

        /// <summary>
        /// This overload takes quantity as an int, unlike the short quantity of OrderItems; the
        /// other overload bundles the details in OrderModifierDetails.
        /// </summary>
        IdList OrderModifiers(long orderId, int itemId, string description, decimal price,
            int parentEntryId, int modifierGroupId, int modifierCodeId, OrderItemModifiers modifiers, int quantity);

        IdList OrderModifiers(long orderId, OrderModifierDetails orderModifierDetails);

        void PrintOrder(long orderId);

        void ProcessEventSubscriptions();

        void ProcessFutureDateOrder(Order order);

        void ReassignCashDrawer(int originalEmployeeId, int newEmployeeId, int cashDrawerId, int tillNumber);

        /// <summary>
        /// ReleaseItems either takes allItems as a bool or names the items in an IdList; both
        /// overloads put the employee id before orderId.
        /// </summary>
        void ReleaseItems(int invokedByEmployeeId, long orderId, bool allItems, bool sendOnRelease);

        void ReleaseItems(int invokedByEmployeeId, long orderId, IdList orderItemIds, bool sendOnRelease);

        void RemoveDiscounts(long orderId, IdList discountIds);

        void RemoveDonations(long orderId, int approverEmployeeId, IdList donationIds);

        void RemoveHouseAccountSale(long orderId, int paymentId);

        void RemoveItems(long orderId, IdList orderItemIds, IEnumerable<OrderItemAdditionalDataChange> orderItemAdditionalDataChanges);

        IdList RemoveModifiers(long orderId, OrderItemModifiers modifiers);

        /// <summary>
        /// Unlike the other Remove calls, this takes the Order object rather than a long orderId,
        /// plus an IPayment.
        /// </summary>
        void RemoveOrderDeposit(Order order, int id, IPayment reversingPayment);

        void RemovePayment(long orderId, int id, int tillNumber);

        void RemovePromotions(long orderId, IdList orderPromotionIds);

        void RemoveSurcharges(long orderId, IdList orderSurchargeIds);

        void RePrintOrderChit(long orderId);

        void ReplaceCombo(long orderId, int originalOrderItemId, OrderItem replacementOrderItem, List<int> originalComponentOrderItemIds, List<OrderItem> replacementComponentItems);

        /// <summary>
        /// Orders its parameters differently from OrderItems, with cardNumber near the front and
        /// person before price, and uses note and units where OrderItems has specialMessage and
        /// weight, so arguments cannot be copied positionally between the two.
        /// </summary>
        void ReplaceItem(long orderId, int originalOrderItemId, string cardNumber, string description, int itemId, int compositeOrderItemId, int compositeComponentId, OrderItemModifiers modifiers, sbyte person, decimal price, short quantity, string note, decimal units, DeferredModifiers deferredModifiers);

        void ReportMaintenanceServiceError(MaintenanceServiceErrorMessage maintenanceServiceErrorMessage);

        void ReportStateError(StateErrorMessage stateErrorMessage);

        void SaveFingerprintConsent(int targetEmployeeId, DateTime consentDate);

        void SaveManualExpoSortOrder(List<long> manuallySortedOrderIds);

        void SendOrder(int invokedByEmployeeId, long orderId, bool endOfDayTriggered = false);

        void SendOrderItems(int invokedByEmployeeId, long orderId, int destinationId, IdList orderItemIds);

        void SendReminderEmail(long orderId);

        /// <summary>
        /// Takes both an id and an object for the address and for the phone number, plus a
        /// GeoCoordinate.
        /// </summary>
        void SetDeliveryOrder(long orderId, int addressId, CustomerAddress address, GeoCoordinate addressCoordinate, int phoneNumberId, CustomerPhoneNumber phoneNumber);

        void SetEmployeeCredential(Employee employee);

        /// <summary>
        /// endOfDayTriggered is the only optional parameter; it follows pickupTime, laneId and the
        /// isOrderBeingEdited flag.
        /// </summary>
        void SetFutureOrder(long orderId, string customerName, string customerPhone, string customerEmail, DateTime pickupTime, int laneId , bool isOrderBeingEdited, bool endOfDayTriggered = false);

        /// <summary>
        /// consentDate is nullable here, while SaveFingerprintConsent requires a DateTime.
        /// </summary>
        void SetLogin(int targetEmployeeId, LoginType type, byte[] data, DateTime? consentDate);

        void SetOrderAdditionalData(long orderId, string key, string value);

        void SetOrderDestination(long orderId, int destinationId);

        void SetPartyContactData(long partyId, ContactMethod contactMethod, string contactData);

        void SetRequestContext(RequestBase request);

        void StartBreak(int typeId, bool paid, int employeeId);

        void SubstituteComboComponent(long orderId, int originalOrderItemId, OrderItemDetail newItemDetail);

        /// <summary>
        /// Qualified as InStoreTopology.InStoreTopology: the first part names the namespace and the
        /// second the type, which is both taken and returned.
        /// </summary>
        InStoreTopology.InStoreTopology SynchronizeInStoreTopology(InStoreTopology.InStoreTopology inStoreTopology);

        /// <summary>
        /// SynchronizeData and SynchronizeLocalNonStateData both take and return
        /// SynchronizationGroups.
        /// </summary>
        SynchronizationGroups SynchronizeData(SynchronizationGroups sources);

        SynchronizationGroups SynchronizeLocalNonStateData(SynchronizationGroups sources);

        void UnassignCashDrawer(int employeeId, int cashDrawerId, int tillNumber);

        void UnassignCustomer(long orderId);

        /// <summary>
        /// externalOfferId is nullable, so callers may pass null.
        /// </summary>
        void UnredeemSingleUsePromotionCode(string code, SingleUsePromotionProcessor processor, int? externalOfferId);

        void UpdateCustomer(Customer customer);

        void UpdateForEndOfDay(BusinessDateEvent businessDateEvent);

        void UpdateItemAvailability(ItemAvailabilityDetails details);

        void UpdateOrderConfirmationDisplays(IOrderConfirmationDisplaysClaimedTerminalModels orderConfirmationDisplaysClaimedTerminalModels,
            IOrderConfirmationDisplaysClaimableTerminalModels orderConfirmationDisplaysClaimableTerminalModels);

        /// <summary>
        /// gatewayConnectivityInfo maps string keys to booleans, alongside the three fixed
        /// connectivity flags.
        /// </summary>
        void UpdateTerminalEndpointConnectivityStatus(bool canConnectToInstaller, bool canConnectToSqs, bool canConnectToProxy, Dictionary<string, bool> gatewayConnectivityInfo);

        void UpdateTerminalStatus(TerminalStatus status);

        /// <summary>
        /// VoidItems and RemoveItems both take orderItemIds with a sequence of
        /// OrderItemAdditionalDataChange; VoidItems adds a void reason and an approver.
        /// </summary>
        void VoidItems(long orderId, int voidReasonId, int approverEmployeeId, IdList orderItemIds, IEnumerable<OrderItemAdditionalDataChange> orderItemAdditionalDataChanges);

        /// <summary>
        /// Takes tillNumber first, with a managerId beside the employee id.
        /// </summary>
        void SkimCash(int tillNumber, int employeeID, decimal amount, int managerId);

        void OnCurrentOCDChange();

        /// <summary>
        /// Try to get the employee till for tendering. Optionally show dialoges for unassigned tills and
        /// tender credentials.
        /// </summary>
        bool TryGetTillForTender(EmployeeTillOptions options, Order order, out Till till, int deviceEmployeeId = 0, bool showDialog = true);

        /// <summary>
        /// Items, ItemGroups and Tenders are read-only and use types from the Pos namespace.
        /// </summary>
        Pos.Items Items { get; }

        Pos.ItemGroups ItemGroups { get; }

        Pos.Tenders Tenders { get; }
    }
}
