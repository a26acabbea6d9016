/*
 * Declares methods returning strings or an int for order-level discounts, from an OrderDiscount,
 * and item-level discounts, from the order, item and item discount; the two name methods also take
 * a discount dictionary keyed by int.
 */
namespace Chef.Transformer.Services.Mapper.Common
{
    using System.Collections.Generic;

    using global::Chef.Common.Persistence.Historical;
    using global::Chef.Common.Persistence.Settings;

    public interface ISaleDiscountMappingService
    {
        string UpdateOrderThirdPartyId(OrderDiscount orderDiscount);

        string UpdateOrderDiscountName(OrderDiscount orderDiscount, Dictionary<int, Discount> dctDiscounts);

        string UpdateOrderItemThirdPartyId(Order order, OrderItemDiscount orderItemDiscount, OrderItem orderItem);

        string UpdateOrderItemDiscountName(Order order, OrderItemDiscount orderItemDiscount, OrderItem orderItem, Dictionary<int, Discount> dctDiscounts);

        int UpdateOrderItemDiscountId(Order order, OrderItemDiscount orderItemDiscount, OrderItem orderItem);
    }
}
