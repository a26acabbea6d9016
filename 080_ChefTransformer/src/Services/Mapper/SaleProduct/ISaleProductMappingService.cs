/*
 * Declares the contract for computing sale-product log fields from an order item, using an
 * int-keyed Item lookup. Three members also receive the TLogSaleProduct being built, while
 * UpdateProductId needs only the item and the lookup.
 */
using System.Collections.Generic;
using Chef.Common.Persistence.Historical;
using Chef.Common.Persistence.Settings;
using Chef.Common.TLog.ProductSale;

namespace Chef.Transformer.Services.Mapper.SaleProduct
{
    public interface ISaleProductMappingService
    {
        string UpdateThirdPartyId(OrderItem orderItem, Dictionary<int, Item> items, TLogSaleProduct currentSaleProduct);
        /// <summary>
        /// This is the only member that also takes the whole Order, and it returns a decimal price.
        /// </summary>
        decimal UpdateALaCartePrice(Order order, OrderItem orderItem, Dictionary<int, Item> items, TLogSaleProduct currentSaleProduct);
        int UpdateMode(OrderItem orderItem, Dictionary<int, Item> items, TLogSaleProduct currentSaleProduct);
        string UpdateProductId(OrderItem orderItem, Dictionary<int, Item> items);

    }
}
