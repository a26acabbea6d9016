using System.Collections.Generic;
using System;
using Pos.State.Ordering;
using Pos.State.Kitchen;
using Pos.Clients;
using Pos.State.Interfaces;
using Syrator;
using Syrator.Credit;
using Pos.Settings;
using Pos.State.Labor;
using Pos.State.Events;
using Pos.State.Data;

namespace Pos.State
{
    /// <summary>
    ///     Defines an interface for accessing the state of a Table Service application.
    /// </summary>
    public interface IState : ILocationState
    {
        /// <summary>
        ///     Returns the current business date.
        /// </summary>
        DateTime BusinessDate { get; set; }

        /// <summary>
        ///     Returns the current employee id (0 if unavailable).
        /// </summary>
        int CurrentEmployeeId { get; }

        /// <summary>
        ///     Returns the next available version number (increments the stored number in this class).
        /// </summary>
        new decimal CurrentStateVersion { get; set; }

        /// <summary>
        ///     Returns the current terminal id (0 if unavailable).
        /// </summary>
        int CurrentTerminalId { get; }

        /// <summary>
        ///     Gets value on whether the order for pickup lead time configuration has been overridden by host
        /// </summary>
        int? FutureOrderLeadTimeOverride { get; set; }

        /// <summary>
        ///     Gets or sets whether the state has changes.
        /// </summary>
        bool HasChanges { get; set; }

        /// <summary>
        ///     Gets the Host. Only valid if the state is the client.
        /// </summary>
        IHostDataSet Host { get; }

        /// <summary>
        ///     Returns true if the local application is host, or false otherwise (e.g. client).
        /// </summary>
        bool IsHostServer { get; }

        /// <summary>
        ///     Returns the lock object used internally with C#'s 'lock' statement to prevent re-entrancy.
        /// </summary>
        object LockObject { get; }

        /// <summary>
        ///     Gets the merchant account state.
        /// </summary>
        Dictionary<MerchantAccountType, MerchantAccountState> MerchantAccountState { get; }

        /// <summary>
        ///     Gets the next split item id to be assigned.
        /// </summary>
        short NextSplitItemId { get; }

        /// <summary>
        ///     Gets or sets whether the Online Ordering feature is enabled.
        /// </summary>
        bool OnlineOrderingEnabled { get; set; }

        /// <summary>
        ///     Returns the runtime state of the application's phone lines, or null if Take Out is not used.
        /// </summary>
        PhoneLines PhoneLines { get; }

        /// <summary>
        ///     Returns the interface to the print host.
        /// </summary>
        IPrintPos PrintHost { get; }

        /// <summary>
        ///     Returns a mapping of sources to next used sequence number.
        /// </summary>
        Dictionary<int, int> SourceSequences { get; }

        /// <summary>
        ///     The state of all virtual orders.
        /// </summary>
        WaitList WaitList { get; }

        /// <summary>
        ///     Add a new checkout.
        /// </summary>
        /// <param name="checkout">The checkout.</param>
        void AddCheckout(Checkout checkout);

        /// <summary>
        ///     Applies a discount to an order.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="discount">The discount.</param>
        /// <param name="amount">The amount.</param>
        /// <param name="percent">The percent.</param>
        /// <param name="orderItemIds">The order item ids.</param>
        /// <param name="name">The name. If it is null, the discount's name is used.</param>
        /// <param name="customerId">The customer id.</param>
        /// <param name="employeeId">The id of the employee performing the action.</param>
        /// <param name="approverEmployeeId">The id of the employee authorizing the action.</param>
        /// <param name="forEmployeeId">The id of the employee for whom the discount is.</param>
        /// <param name="loyaltyAwardId">The loyalty award id.</param>
        /// <param name="source">The source.</param>
        /// <param name="externalLoyaltyAccount">The external loyalty account.</param>
        OrderDiscount ApplyDiscount(Order order, Discount discount, decimal amount, decimal percent, IdList orderItemIds, string name, Guid customerId, int employeeId, int approverEmployeeId, int forEmployeeId, int loyaltyAwardId, DiscountSource source, string externalLoyaltyAccount);

        /// <summary>
        ///     Applies a promotion to an order.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="promotion">The promotion.</param>
        /// <param name="idLists">
        ///     The lists of order item ids, one list per promotion item, or else null. Each list associates order
        ///     item ids with the promotion item that the order item fulfills.
        /// </param>
        /// <param name="name">The name. If it is null, the promotion's name is used.</param>
        /// <param name="employeeId">The id of the employee performing the action.</param>
        /// <param name="approverEmployeeId">The id of the employee authorizing the action.</param>
        /// <param name="code">The votive code.</param>
        /// <param name="processor">The integration processor used to apply single-use promotions.</param>
        /// <param name="externalOfferId">The external offer ID applied.</param>
        OrderPromotion ApplyPromotion(Order order, Promotion promotion, List<IdList> idLists, string name, int employeeId, int approverEmployeeId, string code, SingleUsePromotionProcessor processor = SingleUsePromotionProcessor.None, int? externalOfferId = null);

        /// <summary>
        /// Calculates the business date.
        /// </summary>
        DateTime CalculateBusinessDate();

        /// <summary>
        ///     Calculates the amount of time for all items in the destination to be ready.
        /// </summary>
        /// <param name="order">The order.</param>
        int CalculateLeadMinutes(Order order);

        /// <summary>
        /// Calculate total modifiers needed including the child nested modifiers.
        /// </summary>
        /// <param name="orderItemModifiers"></param>
        /// <returns></returns>
        int CalculateModifiersCount(IList<OrderItemModifier> orderItemModifiers);

        /// <summary>
        /// Calculate total modifiers needed including the child nested modifiers.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="modifierGroupId"></param>
        int CalculateModifiersCount(OrderItemBase item, int modifierGroupId);

        /// <summary>
        ///     Calculates the value of an order promotion.
        /// </summary>
        /// <param name="order">The order</param>
        /// <param name="orderPromotion">The order promotion</param>
        decimal CalculateOrderPromotionValue(Order order, OrderPromotion orderPromotion);

        /// <summary>
        ///     Calculates the potential discount value of an Order Discount before its applied to the InternalState
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="discount">The discount</param>
        /// <param name="orderItemIds">The Order Item Ids</param>
        decimal CalculatePotentialDiscountValue(Order order, Discount discount, IdList orderItemIds);

        /// <summary>
        ///     Calculates the amount of time for all items in the destination to be ready.
        /// </summary>
        /// <param name="order">The order.</param>
        int CalculatePrepMinutes(Order order);

        /// <summary>
        /// Checks whether the order that contains the Kitchen Order Id can be/is bumped
        /// </summary>
        /// <param name="kitchenOrderId"></param>
        /// <param name="kitchenQueue"></param>
        bool CanBumpOrder(int kitchenOrderId, KitchenQueue kitchenQueue);

        /// <summary>
        ///     Determines whether the specified employee can apply payments at the specified terminal, using the specified till.
        /// </summary>
        /// <param name="employeeId">The employee id.</param>
        /// <param name="terminalId">The terminal id.</param>
        /// <param name="tillNumber">The tender's till number.</param>
        bool CanEmployeeApplyPayments(int employeeId, int terminalId, int tillNumber);

        /// <summary>
        /// For use with specific kitchen events that don't go through the GenerateEvent function defined by this interface.
        /// </summary>
        /// <param name="evt"></param>
        void GenerateEvent(EventBase evt);

        /// <summary>
        ///     Determines what is the value of cash in a till.
        /// </summary>
        /// <param name="tillNumber">The till number.</param>
        /// <param name="updateForStartingBank">Whether to update for the starting bank</param>
        decimal GetCashInTill(int tillNumber, bool updateForStartingBank = false);

        /// <summary>
        ///     Gets a closed order.
        /// </summary>
        /// <param name="orderId">The order id.</param>
        Order GetClosedOrder(long orderId);

        /// <summary>
        ///     Gets the current job for an employee.
        /// </summary>
        /// <param name="employeeId">The employee id.</param>
        Job GetCurrentJob(int employeeId);

        /// <summary>
        ///     Gets an employee by col_Id.
        /// </summary>
        /// <param name="employeeId">The employee id.</param>
        Employee GetEmployee(int employeeId);

        /// <summary>
        ///     Gets a shift.
        /// </summary>
        /// <param name="employeeId">The employee id.</param>
        /// <param name="shiftId">The shift id.</param>
        Shift GetEmployeeShift(int employeeId, Guid shiftId);

        /// <summary>
        ///     Gets the current till for a given employee and terminal.
        /// </summary>
        /// <param name="employeeId">The employee id.</param>
        /// <param name="terminalId">The terminal id.</param>
        Till GetEmployeeTill(int employeeId, int terminalId);

        /// <summary>
        ///     Gets the end of day time for the given business date, returning the time as the end of day time plus days on the
        ///     same day.
        /// </summary>
        /// <param name="businessDate">The business date.</param>
        DateTime GetEndOfDayTimeForBusinessDate(DateTime businessDate);

        /// <summary>
        ///     Gets the end of day time for date time.
        /// </summary>
        /// <param name="dateTime"></param>
        DateTime GetEndOfDayTimeForDateTime(DateTime dateTime);

        /// <summary>
        ///     Gets the kitchen queues that an item includes.
        /// </summary>
        /// <param name="order">The order</param>
        /// <param name="item">The item</param>
        /// <param name="destinationId">The destination id of which order is placed</param>
        /// <param name="includeReroutes"></param>
        /// <param name="includeBumpToVideoGroup"></param>
        IEnumerable<int> GetItemKitchenQueueIds(Order order, Item item, int destinationId, bool includeReroutes, bool includeBumpToVideoGroup);

        /// <summary>
        ///     Gets the kitchen queue ids and any possible item reroeutes.
        /// </summary>
        /// <param name="order">The order</param>
        /// <param name="item">The item.</param>
        /// <param name="destination">The destination id of which order is placed</param>
        IEnumerable<int> GetItemKitchenQueueIdsIncludingReroute(Order order, Item item, int destination);

        /// <summary>
        ///     Gets the kitchen queue ids when an order is placed to be sent to kitchen.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="item">The item.</param>
        /// <param name="destinationId">The destination id of which order is placed.</param>
        IEnumerable<int> GetItemKitchenQueueIdsWhenSending(Order order, Item item, int destinationId);

        /// <summary>
        ///     Gets the kitchen queue ids (only) for an item based on the destination and video group settings.
        ///     Does not handle rerouting. For that, use GetItemKitchenQueueIdsIncludingReroute
        /// </summary>
        /// <param name="order">The order</param>
        /// <param name="item">The item.</param>
        /// <param name="destination">The destination id of which order is placed.</param>
        IEnumerable<int> GetItemKitchenQueueIdsWithoutReroute(Order order, Item item, int destination);

        /// <summary>
        /// Returns a list of item modifiers filtered by the modifier code.
        /// </summary>
        /// <returns></returns>
        /// <param name="modifiers">Item modifiers</param>
        /// <param name="code">Modifier code</param>
        /// <param name="modifierGroupId">The modifier group id that the modifier is under</param>
        List<OrderItemModifier> GetItemModifiersByCodeGroup(OrderItemModifiers modifiers, ModCodeType code, int? modifierGroupId);

        /// <summary>
        ///     Gets the kitchen queue ids when an order is placed to be sent to kitchen.
        /// </summary>
        /// <param name="currentVideoGroup">Current kitchen queue video group.</param>
        /// <param name="item">The item.</param>
        /// <param name="destinationId">The destination id of which order is placed.</param>
        IEnumerable<int> GetItemOverrideKitchenQueueIds(VideoGroup currentVideoGroup, Item item, int destinationId);

        /// <summary>
        ///     Gets an item state.
        /// </summary>
        /// <param name="itemId">The item id.</param>
        ItemState GetItemState(int itemId);

        /// <summary>
        ///     Gets KitchenOrder's Id by the queue Id
        /// </summary>
        /// <param name="order">Order</param>
        Dictionary<int, int> GetKitchenOrderIdsByQueueId(Order order);

        /// <summary>
        ///     Gets KitchenOrder's Id by the queue Id
        /// </summary>
        /// <param name="order">Order</param>
        /// <param name="isShowUnsentOrdersOn">Is the show new order configuration set to unsent</param>
        Dictionary<int, int> GetKitchenOrderIdsByQueueId(Order order, bool isShowUnsentOrdersOn);

        /// <summary>
        /// Gets the kitchen terminal id that is allowed to add the order used when doing online ordering in split mode, which allows the client kitchen terminal to send the order
        /// </summary>
        /// <param name="queue"></param>
        /// <param name="order"></param>
        int GetKitchenTerminalIdToAddOrder(KitchenQueue queue, Order order);

        /// <summary>
        ///     Gets a lane state.
        /// </summary>
        /// <param name="laneId">The lane id.</param>
        LaneState GetLaneState(int laneId);

        /// <summary>
        /// Gets the last bumped item in a kitchen queue
        /// </summary>
        /// <param name="kitchenQueueId"></param>
        KitchenOrderItem GetLastBumpedItem(int kitchenQueueId);

        /// <summary>
        ///     Gets the most recent till checkout for a given till number.
        /// </summary>
        /// <param name="tillNumber">The till number.</param>
        Checkout GetLastTillCheckout(int tillNumber);

        /// <summary>
        /// Returns a list of normal item modifiers on an order item.
        /// </summary>
        /// <returns></returns>
        /// <param name="item">Order item</param>
        /// <param name="modifierGroupId">The modifier group id that the modifier is under</param>
        List<OrderItemModifier> GetNormalItemModifiers(OrderItemBase item, int? modifierGroupId);

        /// <summary>
        /// Returns a list of normal item modifiers on an order item.
        /// </summary>
        /// <returns></returns>
        /// <param name="modifiers">Item modifiers</param>
        /// <param name="modifierGroupId">The modifier group id that the modifier is under</param>
        List<OrderItemModifier> GetNormalItemModifiers(OrderItemModifiers modifiers, int? modifierGroupId);

        /// <summary>
        ///     Gets an order that is open.
        /// </summary>
        /// <param name="orderId">The order id.</param>
        Order GetOpenOrder(long orderId);

        /// <summary>
        ///     Gets a collection of all open orders.
        /// </summary>
        Orders GetOpenOrders();

        /// <summary>
        ///     Gets an order that is open or that is scheduled for a future date.
        /// </summary>
        /// <param name="orderId">The order id.</param>
        /// <param name="includeFutureDateOrders">Whether to include future date orders.</param>
        Order GetOrder(long orderId, bool includeFutureDateOrders = false);

        /// <summary>
        ///     Return a list of configured Order Confirmation Display settings.
        /// </summary>
        List<OrderConfirmationDisplayOptions> GetOrderConfirmationDisplaySettings();

        /// <summary>
        ///     Return OCD setting by a given id.
        /// </summary>
        /// <param name="ocdId">The Order Confirmation Display Id.</param>
        OrderConfirmationDisplayOptions GetOrderConfirmationDisplaySetting(int ocdId);

        /// <summary>
        ///     Gets an order item.
        /// </summary>
        /// <param name="orderId">The order id.</param>
        /// <param name="orderItemId">The order item id.</param>
        /// <param name="checkModifiers">Whether to look in nested modifiers to find the order item.</param>
        /// <param name="checkOpenOrder">whether to look for is in open order</param>
        OrderItem GetOrderItem(long orderId, int orderItemId, bool checkModifiers = false, bool checkOpenOrder = true);

        /// <summary>
        /// Gets an order item by orderId and itemId.
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="orderItemId"></param>
        OrderItem GetOrderItemByOrderIdAndItemId(long orderId, int orderItemId);

        /// <summary>
        ///     Gets the 3-digit name of an order.
        /// </summary>
        /// <param name="orderId">The order id.</param>
        string GetOrderName(long orderId);

        /// <summary>
        ///     Gets the orders 3-digit name.
        /// </summary>
        /// <param name="order">The order</param>
        string GetOrderName(Order order);

        /// <summary>
        ///     Gets the 3-digit name of an order based on a phone number.
        /// </summary>
        /// <param name="orderId">The order id.</param>
        string GetOrderPhoneNumber(long orderId);

        /// <summary>
        ///     Gets the name of a party.
        /// </summary>
        /// <param name="party">The party.</param>
        string GetPartyName(Party party);

        /// <summary>
        ///     Get the sequence number based on the party's order vs. other orders from the same source type and party type
        /// </summary>
        /// <param name="order">The order.</param>
        int GetPartyOrderNumber(Order order);

        /// <summary>
        ///     Gets a petty account state.
        /// </summary>
        /// <param name="pettyAccountId">The petty account id.</param>
        PettyAccountState GetPettyAccountState(int pettyAccountId);

        /// <summary>
        ///     Gets a printer state.
        /// </summary>
        /// <param name="printerId">The printer id.</param>
        PrinterState GetPrinterState(int printerId);

        /// <summary>
        ///     Gets a scheduled event state.
        /// </summary>
        /// <param name="scheduledEventId">The scheduled event id.</param>
        ScheduledEventState GetScheduledEventState(int scheduledEventId);

        /// <summary>
        ///     Get the next sequence number for the given source type
        /// </summary>
        /// <param name="source">The source.</param>
        int GetSourceNextSequence(int source);

        /// <summary>
        ///     Gets a station state.
        /// </summary>
        /// <param name="stationId">The station id.</param>
        StationState GetStationState(int stationId);

        /// <summary>
        ///     Gets a table state.
        /// </summary>
        /// <param name="tableId">The table id.</param>
        TableState GetTableState(int tableId);

        /// <summary>
        ///     Gets a state for a given tender.
        /// </summary>
        /// <param name="tenderId">The tender id.</param>
        TenderState GetTenderState(int tenderId);

        /// <summary>
        ///     Gets a state for a given terminal.
        /// </summary>
        /// <param name="terminalId">The terminal id.</param>
        TerminalState GetTerminalState(int terminalId);

        /// <summary>
        ///     Gets a Terminal State with no lock. NOTE: Should only be called when a lock is already present. i.e. Table,
        ///     Employee, Etc. state lock.
        /// </summary>
        /// <param name="terminalId">The terminal id.</param>
        TerminalState GetTerminalStateWithNoLock(int terminalId);

        /// <summary>
        ///     Return a collection of the all internal terminal states
        /// </summary>
        /// <returns></returns>
        IList<KeyValuePair<int, TerminalState>> GetTerminalStates();

        /// <summary>
        /// Check whether an auto-applied surcharge is valid for an order.
        /// </summary>
        /// <returns></returns>
        /// <param name="surcharge">Surcharge</param>
        /// <param name="order">Order</param>
        bool IsAutoAppliedSurchargeValidForOrder(Surcharge surcharge, Order order);

        /// <summary>
        /// Check whether a delivery zone surcharge is valid for an order.
        /// </summary>
        /// <returns></returns>
        /// <param name="surcharge">Surcharge</param>
        /// <param name="order">Order</param>
        bool IsDeliveryZoneSurchargeValidForOrder(Surcharge surcharge, Order order);

        /// <summary>
        ///     Gets whether an employee is training at any terminal.
        /// </summary>
        /// <param name="employeeId">The employee id.</param>
        bool IsEmployeeTraining(int employeeId);

        /// <summary>
        ///     Returns whether the provided order is for a future date.
        /// </summary>
        /// <param name="order">Order</param>
        bool IsOrderForFutureDate(Order order);

        /// <summary>
        /// Returns whether the provided order is for a future date.
        /// </summary>
        /// <param name="orderPickupTime">Order pickup time</param>
        /// <param name="isLocalTime">Is order pickup time local time</param>
        bool IsOrderPickupTimeForFutureDate(DateTime orderPickupTime, bool isLocalTime = false);

        /// <summary>
        /// Checks if a combo is applicable for an order item.
        /// </summary>
        /// <param name="promotion">Promotion</param>
        /// <param name="entry">Order item</param>
        /// <param name="order">Order</param>
        /// <param name="checkCount">Whether to check for items' counts</param>
        bool IsPromotionValidForItem(Promotion promotion, OrderEntry entry, Order order, bool checkCount = false);

        /// <summary>
        /// Checks the order has deferred order items that are not complete yet.
        /// </summary>
        /// <param name="order">Order</param>
        /// <param name="showPosMessageBox">Whether to show a pos message box when there are deferred items</param>
        bool OrderHasDeferredOrderItems(Order order, bool showPosMessageBox);

        /// <summary>
        /// Calculates the Pretax auto numbers for the order.
        /// </summary>
        /// <param name="order"></param>
        void CalculateAutoNumbers(Order order);

        /// <summary>
        /// Recalculate Pickup and DepartTimes for future orders based on new prep time.
        /// </summary>
        /// <param name="order"></param>
        /// <param name="time"></param>
        /// <param name="party"></param>
        void RecalculateFutureOrder(Order order, DateTime? time = null, Party party = null);

        /// <summary>
        ///     Recalculate future order guest counts based on kitchen queue id
        /// </summary>
        /// <param name="party"></param>
        void RecalculateGuestCounts(Party party);

        /// <summary>
        ///     Reports an event to be queued locally but not also applied locally. If a key is provided, only the first matching
        ///     event with that key since the last successful upload will be queued.
        /// </summary>
        /// <param name="eventData">The event data.</param>
        /// <param name="status">The journal entry status.</param>
        void ReportEvent(EventBase eventData, JournalEntryStatus status = JournalEntryStatus.Processed);

        /// <summary>
        /// Separates order items into qualified and eligible items for promotions.
        /// </summary>
        /// <param name="items">Promotion items</param>
        /// <param name="promotion">Promotion</param>
        /// <param name="qualifiedOrderItemIds">Order item ids matching promotion group</param>
        /// <param name="eligibleOrderItemIds">Order item ids that can be discounted by promotion item groups</param>
        bool SeparateItems(List<PromotionItem> items, Promotion promotion, out IdList qualifiedOrderItemIds, out IdList eligibleOrderItemIds);

        /// <summary>
        ///     Gets whether a given drawer assignment is valid.
        /// </summary>
        /// <param name="cashDrawerId">The cash drawer id.</param>
        /// <param name="isPublic">Whether the till is public.</param>
        /// <param name="employeeId">The employee id.</param>
        /// <param name="terminalId">The terminal id.</param>
        bool VerifyDrawerAssignmentValid(int cashDrawerId, bool isPublic, int employeeId, int terminalId);

        /// <summary>
        /// Creates a clone of the state. Current only created for offline feature in syber
        /// </summary>
        /// <returns></returns>
        IState CloneState();

        /// <summary>
        ///     Checks if there are any orders with PaymentType property set to
        ///     PaymentType.CreditCard.
        /// </summary>
        bool HasOrderWithCreditCardPayment();
    }
}
