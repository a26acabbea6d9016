/*
 * Resolves the third-party id, name and discount id for order-level and item-level discounts.
 * Third-party ids come from the configured DiscountOptions list, matched by the discount id as a
 * string. Names come from a dictionary that the caller supplies, keyed by discount id. The
 * item-level methods first find the order discount that an item discount points to through
 * OrderDiscountId, then run the same lookups. Every miss logs a warning and returns an empty
 * string or 0.
 */
using Chef.Common.Mapping;
using global::Chef.Common.Persistence.Historical;
using global::Chef.Common.Persistence.Settings;
using Chef.Transformer.Services.Mapper.SaleProduct;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Chef.Transformer.Services.Mapper.Common
{
    public class SaleDiscountMappingService : ISaleDiscountMappingService
    {
        private readonly ILogger _logger;
        private readonly DiscountOptions _discountOptions;

        public SaleDiscountMappingService(ILogger logger, IOptions<DiscountOptions> discountsOptions)
        {
            _logger = logger;
            // Options are read once here, so this instance does not see changes made to discount
            // settings after construction.
            _discountOptions = discountsOptions.Value;
        }
        public string UpdateOrderThirdPartyId(OrderDiscount orderDiscount)
        {
            // The first configured entry whose Ids list contains the id's text wins. For example,
            // DiscountId 42 matches an entry that lists "42". If two entries list the same id, the
            // earlier one is used.
            var discount = _discountOptions.Discounts.FirstOrDefault(i => i.Ids.Contains(orderDiscount.DiscountId.ToString()));

            if(discount == null)
            {
                _logger.LogWarning("Missing Discount Mapping for discountId: {discountId}", orderDiscount.DiscountId);
                return string.Empty;
            }

            return discount.BKId;
        }

        public string UpdateOrderDiscountName(OrderDiscount orderDiscount, Dictionary<int, Discount> dctDiscounts)
        {
            // FirstOrDefault scans the dictionary instead of indexing it. On a miss it yields a
            // default pair whose Value is null, which the check below catches.
            var discount = dctDiscounts.FirstOrDefault(i => i.Key == orderDiscount.DiscountId).Value;

            if (discount == null)
            {
                _logger.LogWarning("Discount missing in settings for discountId: {discountId} and orderDiscountName: {orderDiscountName}", orderDiscount.DiscountId, orderDiscount.Name);
                return string.Empty;
            }

            return discount.Name;
        }

        public string UpdateOrderItemThirdPartyId(global::Chef.Common.Persistence.Historical.Order order, global::Chef.Common.Persistence.Historical.OrderItemDiscount orderItemDiscount, global::Chef.Common.Persistence.Historical.OrderItem orderItem)
        {
            // An item discount links to the order's discount only through OrderDiscountId. Only
            // that order-level record carries the DiscountId used for the configuration lookup.
            var orderDiscount = order.Discounts.FirstOrDefault(i => i.OrderDiscountId == orderItemDiscount.OrderDiscountId);

            if(orderDiscount == null)
            {
                _logger.LogWarning("Missing order discount match for orderId: {orderId} with itemId: {itemId} with orderItemId: {orderItemId} with discountId: {discountId}", order.Id, orderItem.ItemId, orderItem.Id, orderItemDiscount.Id);
                return string.Empty;
            }

            // The same first-match rule applies as in UpdateOrderThirdPartyId, keyed by the
            // resolved order discount's DiscountId.
            var discount = _discountOptions.Discounts.FirstOrDefault(i => i.Ids.Contains(orderDiscount.DiscountId.ToString()));

            if (discount == null)
            {
                _logger.LogWarning("Missing Discount Mapping for discountId: {discountId}", orderDiscount.DiscountId);
                return string.Empty;
            }

            return discount.BKId;
        }

        public string UpdateOrderItemDiscountName(global::Chef.Common.Persistence.Historical.Order order, global::Chef.Common.Persistence.Historical.OrderItemDiscount orderItemDiscount, global::Chef.Common.Persistence.Historical.OrderItem orderItem, Dictionary<int, Discount> dctDiscounts)
        {
            var orderDiscount = order.Discounts.FirstOrDefault(i => i.OrderDiscountId == orderItemDiscount.OrderDiscountId);

            if (orderDiscount == null)
            {
                _logger.LogWarning("Missing order discount match for orderId: {orderId} with itemId: {itemId} with orderItemId: {orderItemId} with discountId: {discountId}", order.Id, orderItem.ItemId, orderItem.Id, orderItemDiscount.Id);
                return string.Empty;
            }

            // As in UpdateOrderDiscountName, a miss returns a default pair with a null Value
            // instead of throwing.
            var discount = dctDiscounts.FirstOrDefault(i => i.Key == orderDiscount.DiscountId).Value;

            if (discount == null)
            {
                _logger.LogWarning("Discount missing in settings for discountId: {discountId} and orderDiscountName: {orderDiscountName}", orderDiscount.DiscountId, orderDiscount.Name);
                return string.Empty;
            }
            return discount.Name;
        }

        public int UpdateOrderItemDiscountId(global::Chef.Common.Persistence.Historical.Order order, global::Chef.Common.Persistence.Historical.OrderItemDiscount orderItemDiscount, global::Chef.Common.Persistence.Historical.OrderItem orderItem)
        {
            var orderDiscount = order.Discounts.FirstOrDefault(i => i.OrderDiscountId == orderItemDiscount.OrderDiscountId);

            if (orderDiscount == null)
            {
                _logger.LogWarning("Missing order discount match for orderId: {orderId} with itemId: {itemId} with orderItemId: {orderItemId} with discountId: {discountId}", order.Id, orderItem.ItemId, orderItem.Id, orderItemDiscount.Id);
            }

            // Returning 0 signals that no order discount matched, so a caller can't tell it apart
            // from a real DiscountId of 0.
            return orderDiscount?.DiscountId ?? 0;
        }
    }
}
