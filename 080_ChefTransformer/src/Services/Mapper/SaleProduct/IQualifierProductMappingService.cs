/*
 * Declares how an order item modifier is mapped to two string identifiers, each resolved against a
 * caller-supplied Item lookup keyed by int.
 */
using System.Collections.Generic;
using Chef.Common.Persistence.Historical;
using Chef.Common.Persistence.Settings;

namespace Chef.Transformer.Services.Mapper.SaleProduct
{
    public interface IQualifierProductMappingService
    {
        string UpdateThirdPartyId(OrderItemModifier orderItemModifier, Dictionary<int, Item> items);
        string UpdateQualifierId(OrderItemModifier orderItemModifier, Dictionary<int, Item> items);
    }
}
