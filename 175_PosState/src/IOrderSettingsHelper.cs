using System;
using System.Collections.Generic;
using Syrator;
using Pos.State.Ordering;
using Pos.Clients;
using Pos.Settings;
using TerminalType = Pos.Clients.TerminalType;

namespace Pos.State
{
    /// <summary>
    /// OrderSettingsHelper Interface - extracts the order part of settings helper
    /// </summary>
    public interface IOrderSettingsHelper
    {
        /// <summary>
        /// Applies a discount to an order.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="discount">The discount.</param>
        /// <param name="amount">The amount.</param>
        /// <param name="percent">The percent.</param>
        /// <param name="orderItemIds">The order item ids.</param>
        /// <param name="name">The name. If it is null, the discount's name is used.</param>
        /// <param name="customerId">customerId</param>
        /// <param name="employeeId">employeeId</param>
        /// <param name="approverEmployeeId">The id of the employee authorizing the discount.</param>
        /// <param name="forEmployeeId">The id of the employee for whom the discount is.</param>
        /// <param name="loyaltyAwardId">The loyalty award ID</param>
        /// <param name="source">The source</param>
        /// <param name="externalLoyaltyAccount">loyalty account for discount</param>
        /// <param name="currentStateVersion"></param>
        /// <param name="currentTerminalId"></param>
        /// <param name="locationSettings"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        OrderDiscount ApplyDiscount(Order order, Discount discount, decimal amount, decimal percent, IdList orderItemIds, string name, Guid customerId, int employeeId, int approverEmployeeId, int forEmployeeId, int loyaltyAwardId, DiscountSource source, string externalLoyaltyAccount, decimal currentStateVersion, int currentTerminalId, ILocationSettings locationSettings, ILocationState state = null);

        /// <summary>
        /// Applies a promotion to an order.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="promotion">The promotion.</param>
        /// <param name="idLists">The lists of order item ids, one list per promotion item, or else null. Each list associates order item ids with the promotion item that the order item fulfills.</param>
        /// <param name="name">The name. If it is null, the promotion's name is used.</param>
        /// <param name="employeeId">employeeId</param>
        /// <param name="approverEmployeeId">The id of the employee authorizing the promotion.</param>
        /// <param name="code">The votive code.</param>
        /// <param name="currentStateVersion"></param>
        /// <param name="locationSettings"></param>
        /// <param name="processor">The single use promotion processor.</param>
        /// <param name="externalOfferId">The external offer id applied.</param>
        /// <returns></returns>
        OrderPromotion ApplyPromotion(Order order, Promotion promotion, List<IdList> idLists, string name, int employeeId, int approverEmployeeId, string code, decimal currentStateVersion, ILocationSettings locationSettings, SingleUsePromotionProcessor processor = SingleUsePromotionProcessor.None, int? externalOfferId = null);

        /// <summary>
        /// Calculates the amount of time for all items in the destination to be ready.
        /// </summary>
        /// <returns></returns>
        /// <param name="order">Order</param>
        /// <param name="locationSettings">The current location settings</param>
        /// <param name="futureOrderLeadTime">Optional lead time minutes override setting</param>
        int CalculateLeadMinutes(Order order, ILocationSettings locationSettings, int? futureOrderLeadTime = null);

        /// <summary>
        /// Calculate total modifiers needed including the child nested modifiers.
        /// </summary>
        /// <param name="orderItemModifiers"></param>
        /// <param name="items"></param>
        /// <returns></returns>
        int CalculateModifiersCount(IList<OrderItemModifier> orderItemModifiers, Items items);

        /// <summary>
        /// Calculates the value of an order promotion.
        /// </summary>
        /// <returns></returns>
        /// <param name="order">Order</param>
        /// <param name="orderPromotion">Order promotion</param>
        /// <param name="currentStateVersion"></param>
        /// <param name="locationSettings"></param>
        decimal CalculateOrderPromotionValue(Order order, OrderPromotion orderPromotion, decimal currentStateVersion, ILocationSettings locationSettings);

        /// <summary>
        /// Calculates the amount of time for all items in the destination to be ready.
        /// </summary>
        /// <returns></returns>
        /// <param name="order">Order</param>
        /// <param name="locationSettings">The current location settings</param>
        int CalculatePrepMinutes(Order order, ILocationSettings locationSettings);

        /// <summary>
        /// Gets shared end of day time logic that can be used by host or master terminal.
        /// </summary>
        /// <param name="options">The options.</param>
        /// <param name="scheduledEvents">scheduled events state</param>
        /// <param name="currentStateVersion"></param>
        TimeSpan GetEndOfDayTime(Options options, ScheduledEvents scheduledEvents, decimal currentStateVersion);

        /// <summary>
        ///     Gets the end of day time for date time.
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="options">The options settings</param>
        /// <param name="scheduledEvents"></param>
        /// <param name="currentStateVersion"></param>
        DateTime GetEndOfDayTimeForDateTime(DateTime dateTime, Options options, ScheduledEvents scheduledEvents, decimal currentStateVersion);

        /// <summary>
        /// Returns a list of item modifiers filtered by the modifier code.
        /// </summary>
        /// <returns></returns>
        /// <param name="modifiers">Item modifiers</param>
        /// <param name="code">Modifier code</param>
        /// <param name="modifierCodes">Modifier codes</param>
        /// <param name="modifierGroupId">The modifier group id that the modifier is under</param>
        List<OrderItemModifier> GetItemModifiersByCodeGroup(OrderItemModifiers modifiers, ModCodeType code, ModifierCodes modifierCodes, int? modifierGroupId);

        /// <summary>
        /// Returns a list of normal item modifiers on an order item.
        /// </summary>
        /// <returns></returns>
        /// <param name="modifiers">Item modifiers</param>
        /// <param name="modifierCodes">Modifier codes</param>
        /// <param name="modifierGroupId">The modifier group id that the modifier is under</param>
        List<OrderItemModifier> GetNormalItemModifiers(OrderItemModifiers modifiers, ModifierCodes modifierCodes, int? modifierGroupId);

        /// <summary>
        /// Gets a list of modifiers with a normal type
        /// </summary>
        /// <param name="item">Order item</param>
        /// <param name="modifierCodes">Modifier codes</param>
        /// <param name="modifierGroupId">The modifier group id</param>
        /// <returns></returns>
        List<OrderItemModifier> GetNormalItemModifiers(OrderItemBase item, ModifierCodes modifierCodes, int? modifierGroupId);

        /// <summary>
        /// Returns the collection of destinations with online ordering enabled
        /// </summary>
        /// <returns></returns>
        /// <param name="locationSettings">The current location settings</param>
        List<Destination> GetOnlineOrderingDestinations(ILocationSettings locationSettings);

        /// <summary>
        /// Gets the apply count of a surcharge on an order.
        /// </summary>
        /// <returns></returns>
        /// <param name="surcharge">Surcharge</param>
        /// <param name="order">Order</param>
        /// <param name="orderItemIds">Order item Ids</param>
        /// <param name="currentStateVersion"></param>
        int GetOrderSurchargeCount(Surcharge surcharge, Order order, ref IdList orderItemIds, decimal currentStateVersion);

        /// <summary>
        /// Returns a list of DateTimes for a given amount of time in the future.
        /// </summary>
        /// <returns></returns>
        /// <param name="orderDate">Order Date</param>
        /// <param name="destinationId">Destination Id</param>
        /// <param name="useOnlineIncrements">Order date times must fall on the destination's online ordering time increment</param>
        /// <param name="businessDate">The current business date</param>
        /// <param name="locationSettings">The current location settings</param>
        /// <param name="futureOrderLeadTime">Optional lead time minutes override setting</param>
        List<DateTime> GetValidFutureOrderTimes(DateTime orderDate, int destinationId, bool useOnlineIncrements, DateTime businessDate, ILocationSettings locationSettings, int? futureOrderLeadTime = null);

        /// <summary>
        /// Check whether an auto-applied surcharge is valid for an order.
        /// </summary>
        /// <returns></returns>
        /// <param name="surcharge">Surcharge</param>
        /// <param name="order">Order</param>
        /// <param name="currentStateVersion"></param>
        /// <param name="businessDate"></param>
        /// <param name="options">The options settings</param>
        /// <param name="destinations">Destinations</param>
        bool IsAutoAppliedSurchargeValidForOrder(Surcharge surcharge, Order order, decimal currentStateVersion, DateTime businessDate, Options options, Destinations destinations);

        /// <summary>
        /// Checks whether an LoyaltyAward is available for an order.
        /// </summary>
        /// <returns></returns>
        /// <param name="customer">Customer</param>
        /// <param name="plan">LoyaltyPlan</param>
        /// <param name="award">LoyaltyAward</param>
        /// <param name="order">Order</param>
        /// <param name="terminalType">TerminalType</param>
        /// <param name="orders">Orders</param>
        /// <param name="businessDate">BusinessDate</param>
        /// <param name="locationId">Location id</param>
        bool IsAwardAvailable(Customer customer, LoyaltyPlan plan, LoyaltyAward award, Order order, TerminalType terminalType, Orders orders, DateTime businessDate, Guid locationId);

        /// <summary>
        /// Check whether a delivery zone surcharge is valid for an order.
        /// </summary>
        /// <returns></returns>
        /// <param name="surcharge">Surcharge</param>
        /// <param name="order">Order</param>
        /// <param name="destinations">Destinations</param>
        bool IsDeliveryZoneSurchargeValidForOrder(Surcharge surcharge, Order order, Destinations destinations);

        /// <summary>
        /// Returns whether the provided order is for a future date.  If the pickup time hasn't set yet, check if it will be
        /// for a future date when the pickup time is determined.
        /// </summary>
        /// <param name="order">Order</param>
        /// <param name="options">The options settings</param>
        /// <param name="scheduledEvents">ScheduledEvents</param>
        /// <param name="currentStateVersion"></param>
        /// <param name="isLocalTime">Is order pickup time local time</param>
        bool IsOrderForFutureDate(Order order, Options options, ScheduledEvents scheduledEvents, decimal currentStateVersion, bool isLocalTime = false);

        /// <summary>
        /// Returns whether the provided order is for a future date.
        /// </summary>
        /// <param name="orderPickupTime">Order pickup time</param>
        /// <param name="options">The options settings</param>
        /// <param name="scheduledEvents"></param>
        /// <param name="currentStateVersion"></param>
        /// <param name="isLocalTime">Is order pickup time local time</param>
        bool IsOrderPickupTimeForFutureDate(DateTime orderPickupTime, Options options, ScheduledEvents scheduledEvents, decimal currentStateVersion, bool isLocalTime = false);

        /// <summary>
        ///     Gets whether the provided request date is past the cutoff.
        /// </summary>
        /// <param name="requestDate">The request date.</param>
        /// <param name="locationSettings">The current location settings</param>
        /// <returns>True if past cutoff, otherwise false.</returns>
        bool IsPastCutoff(DateTime requestDate, ILocationSettings locationSettings);

        /// <summary>
        /// Checks if a combo is applicable for an order item and optionally, if there are any combo items that can be filled by the order item.
        /// </summary>
        /// <returns></returns>
        /// <param name="promotion">Promotion</param>
        /// <param name="entry">Order item</param>
        /// <param name="order">Order</param>
        /// <param name="checkCount">Whether to check for items' counts</param>
        /// <param name="currentStateVersion"></param>
        /// <param name="options">The options settings</param>
        bool IsPromotionValidForItem(Promotion promotion, OrderEntry entry, Order order, bool checkCount, decimal currentStateVersion, Options options);

        /// <summary>
        /// Calculate Pre Tax Auto Number for a specific auto numbering group. 
        /// </summary>
        /// <param name="order"></param>
        /// <param name="currentStateVersion"></param>
        /// <param name="options"></param>
        /// <param name="itemGroups"></param>
        /// <returns></returns>
        void CalculateAutoNumbers(Order order, decimal currentStateVersion, Options options, ItemGroups itemGroups);

        /// <summary>
        /// Separates order items into qualified and eligible items for promotions.
        /// </summary>
        /// <returns></returns>
        /// <param name="items">Promotion items</param>
        /// <param name="promotion">Promotion</param>
        /// <param name="qualifiedOrderItemIds">Order item ids matching promotion group</param>
        /// <param name="eligibleOrderItemIds">Order item ids that can be discounted by promotion item groups</param>
        /// <param name="currentStateVersion"></param>
        /// <param name="itemGroups">ItemGroups</param>
        bool SeparateItems(List<PromotionItem> items, Promotion promotion, out IdList qualifiedOrderItemIds, out IdList eligibleOrderItemIds, decimal currentStateVersion, ItemGroups itemGroups);

        /// <summary>
        /// Get Auto Numbering Groups and its associated prefixes.
        /// </summary>
        /// <param name="options"></param>
        /// <param name="itemGroups"></param>
        /// <param name="itemIds"></param>
        Dictionary<int, (int groupId, string prefix)> GetAutoNumberingGroupsAndPrefixes(Options options, ItemGroups itemGroups, HashSet<int> itemIds);
    }
}
