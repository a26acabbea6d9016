/*
 * Resolves modifier IDs by looking up the modifier's ItemId in the settings item table. One method
 * takes the first comma-separated field of the item description, and the other takes the part of
 * the PLU before the first dash. Both log a warning and fall back to the modifier's own ItemId as
 * text when the item or field is missing, so callers get a non-null string.
 */
using Chef.Common.Persistence.Historical;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Chef.Transformer.Services.Mapper.SaleProduct
{
    /// <summary>
    /// Holds a fallback Default and a list of GenericMap entries, the same shape as TenderOptions.
    /// </summary>
    public class DiscountOptions
    {
        public string Default { get; set; }
        public List<global::Chef.Common.Mapping.GenericMap> Discounts { get; set; }
    }

    public class QualifierProductMappingService : IQualifierProductMappingService
    {
        readonly ILogger _logger;

        public QualifierProductMappingService(ILogger logger)
        {
            _logger = logger;
        }

        public string UpdateThirdPartyId(OrderItemModifier orderItemModifier, Dictionary<int, global::Chef.Common.Persistence.Settings.Item> items)
        {
            // FirstOrDefault yields a default pair with a null Value when the key is absent, where
            // the indexer would throw; it scans the entries one by one.
            var item = items.FirstOrDefault(i => i.Key == orderItemModifier.ItemId).Value;
            if (item == null)
            {
                _logger.LogWarning("For given modifier itemId: {itemId} with Description: {description}, item does not exist", orderItemModifier.ItemId, orderItemModifier.Description);
                return orderItemModifier.ItemId.ToString();
            }

            if (string.IsNullOrEmpty(item.Description))
            {
                _logger.LogWarning("For given itemId: {itemId} with order description: {description}, item description is missing", item.Id, orderItemModifier.Description);
                return orderItemModifier.ItemId.ToString();
            }

            // Takes the text before the first comma and accepts it only if it parses as Int32:
            // "12345,Fries" gives "12345", while "Fries" or a number too large for Int32 falls
            // back. The text itself is returned, not the parsed value, so leading zeros are kept.
            var stringThirdParty = item.Description?.Split(',')?.FirstOrDefault();
            if (stringThirdParty == null || Int32.TryParse(stringThirdParty, out _) == false)
            {
                _logger.LogWarning("For given orderItemModifierItemId: {itemId} with item description: {description}, third party id is missing", item.Id, item.Description);
                return orderItemModifier.ItemId.ToString();
            }

            return stringThirdParty;
        }

        public string UpdateQualifierId(OrderItemModifier orderItemModifier, Dictionary<int, global::Chef.Common.Persistence.Settings.Item> items)
        {
            var item = items.FirstOrDefault(i => i.Key == orderItemModifier.ItemId).Value;
            if (item == null)
            {
                _logger.LogWarning("For given modifier itemId: {itemId} with Description: {description}, item does not exist", orderItemModifier.ItemId, orderItemModifier.Description);
                return orderItemModifier.ItemId.ToString();
            }

            // Keeps the part before the first dash: a Plu of "4521-2" gives "4521". A null Plu
            // falls back to the ItemId here, while a Plu that is empty or starts with a dash gives
            // an empty string, which the check below catches.
            var plu = item.Plu?.Split('-').FirstOrDefault() ?? orderItemModifier.ItemId.ToString();
            if (string.IsNullOrEmpty(plu))
            {
                _logger.LogWarning("Could not update qualifier meal id for item id: {itemId} with description: {description} due to missing plu", orderItemModifier.ItemId, orderItemModifier.Description);
                return orderItemModifier.ItemId.ToString();
            }

            return plu;
        }
    }
}
