/*
 * Derives per-item sale-line values from an order item and a dictionary of catalog items keyed by
 * id: a third-party id, a mode, a product id and an à-la-carte price. Third-party ids come either
 * from a fixed table of item ids (GetHardcodedBKPN) or from the first comma-separated field of the
 * catalog item's description. Price lookup tries several sources in turn: a fixed override map by
 * item id, then a matching Plu for items inside a composite, then the combo-entree fallback. That
 * fallback matches other catalog items by their third-party number and prefers ones tagged
 * "#NOCOMBO". When no match is found, the methods log and fall back to the order item's own id or
 * the catalog price.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Chef.Common.Persistence.Historical;
using Chef.Common.Persistence.Settings;
using Chef.Common.TLog.ProductSale;
using Microsoft.Extensions.Logging;

namespace Chef.Transformer.Services.Mapper.SaleProduct
{
    public class SaleProductMappingService : ISaleProductMappingService
    {
        private readonly ILogger _logger;

        public SaleProductMappingService(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Tries, in order: unknown item returns the order item's id; the fixed table; the "Side
        /// Of" description; then the description's first comma field. For example, "1234,xyz" gives
        /// "1234".
        /// </summary>
        public string UpdateThirdPartyId(OrderItem orderItem, Dictionary<int, Item> items,
            TLogSaleProduct currentSaleProduct)
        {
            var item = items.FirstOrDefault(i => i.Key == orderItem.ItemId).Value;
            if (item == null)
            {
                _logger.LogInformation("For given itemId: {itemId} with description: {description}, item does not exist",
                    orderItem.ItemId, orderItem.Description);
                return orderItem.ItemId.ToString();
            }

            // The fixed table is checked before the "Side Of" rule, so a listed item keeps its
            // table value even with that description.
            var hardcodedBKPN = GetHardcodedBKPN(item);
            if (!string.IsNullOrEmpty(hardcodedBKPN))
            {
                _logger.LogInformation("Using hardcoded BKPN for itemId: {itemId} with description: {description}",
                    item.Id, item.Description);
                return hardcodedBKPN;
            }

            if (orderItem.Description == "Side Of")
            {
                return "7714";
            }

            if (string.IsNullOrEmpty(item.Description))
            {
                _logger.LogWarning(
                    "For given itemId: {itemId} with order description: {description}, item description is missing",
                    item.Id, orderItem.Description);
                return orderItem.ItemId.ToString();
            }

            if (!int.TryParse(item?.Description?.Split(',')?.FirstOrDefault(), out var thirdPartyId))
            {
                _logger.LogWarning(
                    "For given itemId: {itemId} with item description: {description}, third party id is missing",
                    item.Id, item.Description);
                return orderItem.ItemId.ToString();
            }
            else
            {
                return thirdPartyId.ToString();
            }
        }

        public decimal UpdateALaCartePrice(Order order, OrderItem orderItem, Dictionary<int, Item> items,
            TLogSaleProduct currentSaleProduct)
        {
            var item = items.FirstOrDefault(i => i.Key == orderItem.ItemId).Value;
            if (item == null)
            {
                _logger.LogWarning("For given itemId: {itemId} with Description: {description}, item does not exist",
                    orderItem.ItemId, orderItem.Description);
                return orderItem.Price;
            }

            // A mapped item takes the price of its override item. If that override item is absent
            // from the dictionary, the item's own catalog price is used.
            if (MappingConstants.OverrideAlaCarteItemIds.ContainsKey(item.Id))
            {
                var overrideAlaCarteItemId = MappingConstants.OverrideAlaCarteItemIds[item.Id];
                var overrideAlaCarteItem = items.FirstOrDefault(i => i.Key == overrideAlaCarteItemId).Value;
                if (overrideAlaCarteItem == null)
                {
                    _logger.LogWarning(
                        "For given itemId: {itemId} with Description: {description}, missing override a-la-carte item in setting!",
                        orderItem.ItemId, orderItem.Description);
                    return item.Price;
                }

                return overrideAlaCarteItem.Price;
            }

            // Items that belong to a composite look for an à-la-carte twin. A twin shares the Plu
            // without its hyphen suffix and has an empty description or one containing "#NOCOMBO"
            // in any case.
            if (orderItem.CompositeOrderItemId != null)
            {
                if (string.IsNullOrEmpty(item.Plu))
                {
                    _logger.LogWarning(
                        "For given itemId: {itemId} with Description: {description}, plu does not exist",
                        item.Id, item.Description);

                    return EnterComboEntreeALaCarteFlow(items, item);
                }

                var qualifiers = items
                    .Where(i => ContainsPlu(i.Value, item))
                    .ToList();

                if (!qualifiers.Any())
                {
                    _logger.LogWarning(
                        "For given itemId: {itemId} with Description: {description} could not find any similar items",
                        item.Id, item.Description);
                }

                // When qualifiers is empty, FirstOrDefault yields a default pair whose Value is
                // null, which leads to the fallback flow below.
                var aLaCarte = qualifiers
                    .FirstOrDefault(i => (string.IsNullOrEmpty(i.Value.Description) ||
                                          i.Value.Description.ToUpper().Contains("#NOCOMBO")))
                    .Value;

                if (aLaCarte == null)
                {
                    _logger.LogDebug(
                        "For given itemId: {itemId} with Description: {description} could not find a-la-carte using rules: matching plu AND (empty description or #nocombo)",
                        item.Id, item.Description);

                    return EnterComboEntreeALaCarteFlow(items, item);
                }

                return aLaCarte.Price;
            }

            // Non-composite items from the "WebService" source keep the price already on the sale
            // product. All others use the catalog price.
            if (order.Source == "WebService")
            {
                return currentSaleProduct.price;
            }

            return item.Price;
        }

        /// <summary>
        /// Resolves the item's third-party number from the fixed table, or else from its
        /// description, then picks a price from other catalog items that carry the same number. Any
        /// step that cannot resolve returns the item's own catalog price.
        /// </summary>
        private decimal EnterComboEntreeALaCarteFlow(Dictionary<int, Item> items, Item item)
        {
            var do2ItemBkpn = 0;
            var hardcodedBKPN = GetHardcodedBKPN(item);
            if (string.IsNullOrEmpty(hardcodedBKPN))
            {
                if (string.IsNullOrEmpty(item.Description))
                {
                    _logger.LogWarning(
                        "For given itemId: {itemId} with order description: {description}, item description is missing",
                        item.Id, item.Description);
                    return item.Price;
                }

                if (!int.TryParse(item?.Description?.Split(',')?.FirstOrDefault(), out do2ItemBkpn))
                {
                    _logger.LogWarning(
                        "For given itemId: {itemId} with item description: {description}, third party id is missing",
                        item.Id, item.Description);
                    return item.Price;
                }
            }
            else
            {
                _logger.LogInformation("Using hardcoded BKPN for itemId: {itemId} with description: {description}",
                    item.Id, item.Description);
                // Every table value is all digits and fits in an int, so this parse succeeds. If
                // it ever failed, TryParse would leave the number at 0.
                int.TryParse(hardcodedBKPN, out do2ItemBkpn);
            }

            // Override map keyed by third-party number: its value is the dictionary key of the
            // item whose price is used.
            if (MappingConstants.OverrideAlaCarteBkpns.ContainsKey(do2ItemBkpn))
            {
                var overridenItem = items.FirstOrDefault(i =>
                    i.Key == MappingConstants.OverrideAlaCarteBkpns[do2ItemBkpn]).Value;
                if (overridenItem == null)
                {
                    _logger.LogWarning(
                        "For given itemId: {itemId} with Description: {description} could not find any hardcoded combo entree item to use",
                        item.Id, item.Description);
                    return item.Price;
                }

                return overridenItem.Price;
            }

            var qualifieres = items.Where(i => ContainsBKPN(i.Value, do2ItemBkpn)).ToList();
            if (!qualifieres.Any())
            {
                _logger.LogWarning(
                    "For given itemId: {itemId} with Description: {description} could not find any combo entree item to use",
                    item.Id, item.Description);
                return item.Price;
            }

            // A single match can only be the item itself or one other item. The other item's price
            // is used only when it is not the item itself.
            if (qualifieres.Count == 1)
            {
                _logger.LogWarning(
                    "For given itemId: {itemId} with Description: {description} only have one matching BKPN",
                    item.Id, item.Description);
                return qualifieres[0].Key != item.Id ? qualifieres[0].Value.Price : item.Price;
            }

            // Dictionary keys are unique, so with two or more qualifiers at least one remains
            // after excluding the item itself. ContainsBKPN guarantees non-empty descriptions, so
            // ToUpper cannot see null.
            var dupedItems = qualifieres.Where(i => i.Key != item.Id).ToList();
            var validAlacarteMatches = dupedItems.Where(i => i.Value.Description.ToUpper().Contains("#NOCOMBO"))
                .ToList();

            // Example: the item plus B "50,#nocombo" at 3 and C "50" at 2 leaves one tagged match,
            // B, so 3 is returned. If B and C were both tagged, the lower price, 2, would be
            // returned instead.
            if (validAlacarteMatches.Count > 1)
            {
                _logger.LogWarning(
                    "For given itemId: {itemId} with Description: {description} received a duplicate in combo entree item to use with rules: itemId is not the same, #nocombo is used... Defaulting to one with lowest amount",
                    item.Id, item.Description);
                return validAlacarteMatches.OrderBy(i => i.Value.Price).FirstOrDefault().Value.Price;
            }

            if (validAlacarteMatches.Count == 0)
            {
                _logger.LogWarning(
                    "For given itemId: {itemId} with Description: {description} received no combo entree item to use with rules: itemId is not the same, #nocombo is used... Defaulting to lowest price where itemId does not match...",
                    item.Id, item.Description);
                return dupedItems.OrderBy(i => i.Value.Price).FirstOrDefault().Value.Price;
            }

            return validAlacarteMatches.First().Value.Price;
        }

        /// <summary>
        /// Fixed item-id to third-party-number table. Several ids share the same number, and
        /// unlisted ids return an empty string, which callers treat as "not hardcoded".
        /// </summary>
        private string GetHardcodedBKPN(Item item)
        {
            switch (item.Id)
            {
                case 673510748:
                    return "1835";
                case 673510695:
                    return "499";
                case 673510863:
                    return "2079";
                case 673510868:
                    return "8110";
                case 673510964:
                    return "7138";
                case 673513531:
                    return "499";
                case 673511165:
                    return "80650";
                case 673512777:
                    return "700714";
                case 673513298:
                    return "7138";
                case 673513299:
                    return "7135";
                case 673513300:
                    return "7137";
                case 673513301:
                    return "7139";
                case 673510889:
                    return "461";
                case 673512351:
                    return "461";
                case 673510201:
                    return "110290";
                case 673513788:
                    return "110290";
                case 673524675:
                    return "913";
                case 673510865:
                    return "673510865";
                case 673510893:
                    return "48";
                case 673513402:
                    return "48";
                default:
                    return String.Empty;
            }
        }

        public int UpdateMode(OrderItem orderItem, Dictionary<int, Item> items, TLogSaleProduct currentSaleProduct)
        {
            // Deleted takes precedence over voided when both flags are set.
            if (orderItem.IsDeleted)
            {
                return (int) global::Chef.Common.TLog.Common.Mode.IsDeletedBeforeKitchen;
            }
            else if (orderItem.IsVoided)
            {
                return (int) global::Chef.Common.TLog.Common.Mode.IsVoidedAfterSentKitchen;
            }
            else
            {
                return (int) global::Chef.Common.TLog.Common.Mode.RegularSale;
            }
        }

        public string UpdateProductId(OrderItem orderItem, Dictionary<int, Item> items)
        {
            var item = items.FirstOrDefault(i => i.Key == orderItem.ItemId).Value;
            if (item == null)
            {
                _logger.LogWarning("For given itemId: {itemId} with Description: {description}, item does not exist",
                    orderItem.ItemId, orderItem.Description);
                return orderItem.ItemId.ToString();
            }

            // The product id is the Plu up to its first hyphen, so "100-2" gives "100". A Plu
            // without a hyphen is used whole.
            var result = item.Plu?.Split('-')?.FirstOrDefault();

            if (string.IsNullOrEmpty(result))
            {
                _logger.LogWarning(
                    "Could not update product id for item id: {itemId} with description: {description} due to missing plu",
                    orderItem.ItemId,
                    orderItem.Description);
                return orderItem.ItemId.ToString();
            }

            return result;
        }

        /// <summary>
        /// Compares the candidate's full Plu with the ordered item's Plu cut at the first hyphen.
        /// Candidates whose own Plu has a suffix therefore never match. The caller has already
        /// ensured the ordered Plu is non-empty.
        /// </summary>
        private bool ContainsPlu(Item item, Item orderedItem)
        {
            var plu = orderedItem.Plu;
            var cleandPlu = plu.Contains("-") ? plu.Split('-')?.FirstOrDefault() : plu;
            return item.Plu == cleandPlu;
        }

        /// <summary>
        /// A candidate matches only if its description's first comma field parses as an int equal
        /// to the requested number. Empty or non-numeric descriptions never match.
        /// </summary>
        private bool ContainsBKPN(Item item, int bkpn)
        {
            if (string.IsNullOrEmpty(item.Description) ||
                !int.TryParse(item.Description.Split(',')?.FirstOrDefault(), out var iBkpn))
            {
                return false;
            }

            return iBkpn == bkpn;
        }
    }
}
