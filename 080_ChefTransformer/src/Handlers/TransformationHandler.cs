/*
 * Converts one extracted order into a transaction-log header with products, value meals, order and
 * item discounts, and tenders, and returns null when the order should be skipped. The constructor
 * builds one AutoMapper configuration and several mapping services, and reads the lookup tables
 * they need from a JSON literal. TransformData first checks the order against the settings lists
 * given to the constructor. It then builds id-keyed dictionaries and runs four mapping stages in a
 * fixed order. Each stage lets AutoMapper copy the plain fields, then fills the rest in an
 * AfterMap callback by calling the matching mapping service.
 */
using AutoMapper;
using Chef.Common;
using Chef.Common.Mapping;
using Chef.Common.Persistence.Historical;
using Chef.Common.Persistence.ETL;
using Chef.Common.Persistence.Settings;
using Chef.Common.TLog.Common;
using Chef.Common.TLog.Header;
using Chef.Common.TLog.ProductSale;
using Chef.Common.TLog.Tender;
using Chef.Common.TLog.ValueMeal;
using Chef.Transformer.Services.Mapper;
using Chef.Transformer.Services.Mapper.AutoMapper;
using Chef.Transformer.Services.Mapper.Common;
using Chef.Transformer.Services.Mapper.Header;
using Chef.Transformer.Services.Mapper.SaleProduct;
using Chef.Transformer.Services.Mapper.SaleTender;
using Chef.Transformer.Services.Mapper.ValueMeal;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.Json;
using ILogger = Microsoft.Extensions.Logging.ILogger;

namespace Chef.Transformer.Handlers
{
    /// <summary>
    /// One instance holds one set of settings lists and can transform many orders with them.
    /// Per-order state lives only in locals, so calls to TransformData do not share data through
    /// fields.
    /// </summary>
    public class TransformationHandler
    {
        #region Services
        /// <summary>
        /// Every mapping service and helper logs through this logger. The constructor also passes
        /// it to each service it builds.
        /// </summary>
        private readonly ILogger _logger;
        private readonly IMapper _mapper;

        /// <summary>
        /// Each service computes the fields that the AutoMapper profiles leave for AfterMap, such
        /// as ids, names, modes and prices. Most of them look values up in the settings
        /// dictionaries.
        /// </summary>
        private readonly IHeaderMappingService _headerMappingService;
        private readonly ISaleProductMappingService _saleProductMappingService;
        private readonly IQualifierProductMappingService _qualifierProductMappingService;
        private readonly ITenderMappingService _tenderMappingService;
        private readonly IValueMealMappingService _valueMealMappingService;
        private readonly ISaleDiscountMappingService _saleDiscountMappingService;
        private readonly JsonSerializerOptions _jsonSerializerOptions;

        #endregion

        /// <summary>
        /// These are built from the embedded JSON in the constructor, not from host configuration.
        /// They are handed to the tender, header and discount services.
        /// </summary>
        private readonly IOptions<DestinationOptions> _destinationOptions;
        private readonly IOptions<TerminalOptions> _terminalOptions;
        private readonly IOptions<TenderOptions> _tenderOptions;
        private readonly IOptions<DiscountOptions> _discountOptions;

        /// <summary>
        /// These are the settings lists supplied by the caller. Each call to TransformData first
        /// validates the order against them and then indexes them by Id.
        /// </summary>
        private List<Item> _parItems;
        private List<Tender> _parTenders;
        private List<Destination> _parDestinations;
        private List<Discount> _parDiscounts;

        /// <summary>
        /// The caller supplies the settings lists. The constructor builds everything else itself,
        /// and any exception raised here is logged at debug level instead of being thrown.
        /// </summary>
        public TransformationHandler(
            ILogger logger,
            List<Item> item,
            List<Tender> tenders,
            List<Destination> destination,
            List<Discount> discount
            )
        {
            try
            {
                _logger = logger;

                // The mapper only knows the source and destination pairs registered by these seven
                // profiles. Mapping any other type pair fails at runtime.
                var config = new MapperConfiguration(cfg =>
                {
                    cfg.AddProfile<FlattenedOrderPaymentToTLogSaleTender>();
                    cfg.AddProfile<OrderItemDiscountToTLogSaleDiscount>();
                    cfg.AddProfile<OrderDiscountToTLogSaleDiscount>();
                    cfg.AddProfile<OrderItemModifierToTLogSaleQualifier>();
                    cfg.AddProfile<OrderItemToTLogSaleProduct>();
                    cfg.AddProfile<OrderItemToTLogValueMeal>();
                    cfg.AddProfile<OrderToTLogHeaderMapper>();
                });

                _parItems = item;
                _parTenders = tenders;
                _parDestinations = destination;
                _parDiscounts = discount;

                // Each section maps source ids to a target id and has a Default value. The
                // deserialized RootObject exposes the four sections used below.
                var obj = JsonConvert.DeserializeObject<RootObject>(@"{
  ""TenderOptions"": {
    ""Default"": ""7798"",
    ""Tenders"": [
      {
        ""Ids"": [ ""TAX"" ],
        ""BKId"": ""7751""
      },
      {
        ""Ids"": [ ""DEBIT"" ],
        ""BKId"": ""7771""
      },
      {
        ""Ids"": [ ""KIOSK-AMEX-DEBIT"", ""KIOSK-DEBIT"", ""KIOSK-DISCOVER-DEBIT"", ""KIOSK-MASTERCARD-DEBIT"", ""KIOSK-VISA-DEBIT"" ],
        ""BKId"": ""108300""
      },
      {
        ""Ids"": [ ""GIFT CARD"", ""GIFT CERTIFICATE"" ],
        ""BKId"": ""7784""
      },
      {
        ""Ids"": [ ""KIOSK-AMEX"" ],
        ""BKId"": ""108748""
      },
      {
        ""Ids"": [ ""KIOSK-DISCOVER"" ],
        ""BKId"": ""108749""
      },
      {
        ""Ids"": [ ""KIOSK-MASTERCARD"" ],
        ""BKId"": ""108750""
      },
      {
        ""Ids"": [ ""KIOSK-VISA"" ],
        ""BKId"": ""108751""
      },
      {
        ""Ids"": [ ""CASH"", ""NEXT $ AMOUNT"", ""$1"", ""$10"", ""$20"", ""$5"", ""$20"", ""$50"", ""EXACT $ AMOUNT"" ],
        ""BKId"": ""7765""
      },
      {
        ""Ids"": [ ""VISA"" ],
        ""BKId"": ""7766""
      },
      {
        ""Ids"": [ ""MASTER CARD"", ""MASTERCARD"" ],
        ""BKId"": ""7767""
      },
      {
        ""Ids"": [ ""DISCOVER"" ],
        ""BKId"": ""7768""
      },
      {
        ""Ids"": [ ""AMEX"", ""AMERICAN EXPRESS"" ],
        ""BKId"": ""7769""
      },
      {
        ""Ids"": [ ""OTHER CARDS"", ""HOUSE ACCOUNT"", ""UNUSED"" ],
        ""BKId"": ""7770""
      },
      {
        ""Ids"": [ ""OTHERS"" ],
        ""BKId"": ""7798""
      },
      {
        ""Ids"": [ ""UBEREATS"" ],
        ""BKId"": ""7917061""
      },
      {
        ""Ids"": [ ""DOORDASH"" ],
        ""BKId"": ""106147""
      },
      {
        ""Ids"": [ ""3RD PARTY PAYMENT"", ""PRIROLOR APP"" ],
        ""BKId"": ""104011""
      },
      {
        ""Ids"": [ ""PRIROLOR APP - AMEX"" ],
        ""BKId"": ""108760""
      },
      {
        ""Ids"": [ ""PRIROLOR APP - DISCOVER"" ],
        ""BKId"": ""108761""
      },
      {
        ""Ids"": [ ""PRIROLOR APP - MC"" ],
        ""BKId"": ""108762""
      },
      {
        ""Ids"": [ ""PRIROLOR APP - VISA"" ],
        ""BKId"": ""108763""
      }
    ]
  },
  ""DestinationOptions"": {
    ""Default"": ""Unknown"",
    ""Destinations"": [
      {
        ""Ids"": [ ""CURBSIDE"" ],
        ""BKId"": ""curb side pick up""
      },
      {
        ""Ids"": [ ""ONLINE"" ],
        ""BKId"": ""mobile order""
      },
      {
        ""Ids"": [ ""PICKUP - ONLINE"", ""PRIROLOR APP PICKUP"" ],
        ""BKId"": ""mobile order take out""
      },
      {
        ""Ids"": [ ""KIOSK DINE IN"" ],
        ""BKId"": ""kiosk eat in""
      },
      {
        ""Ids"": [ ""KIOSK TAKE OUT"" ],
        ""BKId"": ""kiosk take out""
      },
      {
        ""Ids"": [ ""DOORDASH"", ""DOORDASH PICKUP"", ""GRUBHUB"", ""GRUBHUB PICKUP"", ""UBEREATS"", ""UBEREATS PICKUP"" ],
        ""BKId"": ""third party delivery""
      },
      {
        ""Ids"": [ ""DRIVE THRU"" ],
        ""BKId"": ""drive through""
      },
      {
        ""Ids"": [ ""DINE IN"" ],
        ""BKId"": ""eat in""
      },
      {
        ""Ids"": [ ""TAKE OUT"" ],
        ""BKId"": ""take out""
      },
      {
        ""Ids"": [ ""CATERING"" ],
        ""BKId"": ""catering""
      },
      {
        ""Ids"": [ ""PRIROLOR APP DELIVERY"" ],
        ""BKId"": ""white label delivery""
      },
      {
        ""Ids"": [ ""DELIVERY"", ""DISPATCH"" ],
        ""BKId"": ""delivery""
      }
    ]
  },
  ""DiscountOptions"": {
    ""Default"": ""Unknown"",
    ""Discounts"": [
      {
        ""Ids"": [ ""649475234"", ""673519076"", ""654228749"", ""649478134"", ""649478132"", ""24"", ""2"", ""673519217"", ""673513058"", ""640210545"" ],
        ""BKId"": ""95838532""
      },
      {
        ""Ids"": [ ""673513060"" ],
        ""BKId"": ""61059522""
      }
    ]
  },
  ""TerminalOptions"": {
    ""Default"": ""1"",
    ""Terminals"": [
      {
        ""Ids"": [ ""649478125"" ],
        ""BKId"": ""31""
      },
      {
        ""Ids"": [ ""654228726"" ],
        ""BKId"": ""2""
      },
      {
        ""Ids"": [ ""654228740"" ],
        ""BKId"": ""32""
      },
      {
        ""Ids"": [ ""654228741"" ],
        ""BKId"": ""33""
      },
      {
        ""Ids"": [ ""673512584"" ],
        ""BKId"": ""3""
      },
      {
        ""Ids"": [ ""673512585"" ],
        ""BKId"": ""4""
      },
      {
        ""Ids"": [ ""673512586"" ],
        ""BKId"": ""5""
      },
      {
        ""Ids"": [ ""673516358"" ],
        ""BKId"": ""6""
      }
    ]
  }
}
");

                // Options.Create wraps each section so it can be passed to the services' IOptions
                // constructor parameters.
                _destinationOptions = Options.Create(obj.DestinationOptions);
                _terminalOptions = Options.Create(obj.TerminalOptions);
                _tenderOptions = Options.Create(obj.TenderOptions);
                _discountOptions = Options.Create(obj.DiscountOptions);
                // The mapper has to exist before the services are used, because each AfterMap
                // callback runs inside a _mapper.Map call.
                _mapper = config.CreateMapper();
                _valueMealMappingService = new ValueMealMappingService(logger);
                _tenderMappingService = new TenderMappingService(logger, _tenderOptions);
                _saleProductMappingService = new SaleProductMappingService(logger);
                _qualifierProductMappingService = new QualifierProductMappingService(logger);
                _headerMappingService = new HeaderMappingService(logger, _destinationOptions, _terminalOptions);
                _saleDiscountMappingService = new SaleDiscountMappingService(logger, _discountOptions);
                _jsonSerializerOptions = new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true
                };
            }
            catch (Exception ex)
            {
                _logger?.LogDebug(ex.ToString());
            }
        }

        /// <summary>
        /// Returns null in three cases: the order has no items, one of its items, tenders or its
        /// destination is missing from the settings lists, or any step throws. Otherwise it returns
        /// the header with its products, value meals and tenders filled in.
        /// </summary>
        public TLogHeader TransformData(ETLExtractedData etlExtractedData)
        {
            _logger?.LogInformation("Transforming etl data to tlog format");

            Dictionary<string, string> scope = new()
            {
                { "OrderId", etlExtractedData.Order.Id.ToString() },
                { "BusinessDate", etlExtractedData.Order.BusinessDate.ToString() },
                { "CreatedTime", etlExtractedData.Order.CreatedTime.ToString() }
            };

            try
            {
                // The guards run in order and the first one that fails ends the call. For example,
                // an order with items but an unknown DestinationId passes the item and tender
                // checks and is skipped at the destination check.
                var order = etlExtractedData.Order;

                //No items to be processed
                if (order.Items.Count == 0)
                {
                    _logger.LogInformation("Setting locked order: {lockId} for locationId: {locationId} to skipped as there are no items in the order for orderId: {orderId}",
                        etlExtractedData.Id,
                        etlExtractedData.LocationId,
                        order.Id);
                    return null;
                }
                else if (!DoAllItemsExistOnOrder(order, _parItems))
                {
                    _logger.LogInformation("Setting locked order: {lockId} for locationId: {locationId} to skipped as there is an item that does not exist on this order in settings anymore for orderId: {orderId}",
                        etlExtractedData.Id,
                        etlExtractedData.LocationId,
                        order.Id);
                    return null;
                }
                else if (!DoAllTendersExistOnOrder(order, _parTenders))
                {
                     _logger.LogInformation("Setting locked order: {lockId} for locationId: {locationId} to skipped as there is a tender that does not exist on this order in settings anymore for orderId: {orderId}",
                        etlExtractedData.Id,
                        etlExtractedData.LocationId,
                        order.Id);
                    return null;
                }
                else if (!DoAllDestinationsExistOnOrder(order, _parDestinations))
                {
                    _logger.LogInformation("Setting locked order: {lockId} for locationId: {locationId} to skipped as there is a destination that does not exist on this order in settings anymore for orderId: {orderId}",
                        etlExtractedData.Id,
                        etlExtractedData.LocationId,
                        order.Id);
                    return null;
                }

                // ToDictionary throws if two settings entries share an Id. The catch below turns
                // that into a logged error and a null result.
                var dctItems = _parItems.ToDictionary(key => key.Id, value => value);
                var dctTenders = _parTenders.ToDictionary(key => key.Id, value => value);
                var dctDestinations = _parDestinations.ToDictionary(key => key.Id, value => value);
                var dctDiscounts = _parDiscounts?.ToDictionary(key => key.Id, value => value);

                // A null discount list is allowed, while null item, tender or destination lists
                // would throw. With an empty dictionary, every discount lookup misses and only
                // logs a warning.
                if (dctDiscounts == null)
                {
                    _logger.LogWarning("Received null for discounts on today's business date, defaulting to empty...");
                    dctDiscounts = new Dictionary<int, Discount>();
                }

                var sw = Stopwatch.StartNew();
                // The header has to be mapped first, because MapTLogSaleTenders reads
                // tLogHeader.destination when it resolves tender names and ids.
                var tLogHeader = MapTLogHeader(order, dctDestinations, dctDiscounts);
                _logger.LogDebug("TLogHeader map took {tLogHeaderMapSeconds} milliseconds", sw.ElapsedMilliseconds);
                sw.Restart();

                _logger.LogDebug("TLogProducts map for orderId:{orderId} processing now", order.Id);
                // Products cover regular items only. Parent items and their children go to value
                // meals instead, so the same item is not counted twice.
                tLogHeader.products = MapTLogProducts(order, dctItems, dctDiscounts);
                _logger.LogDebug("TLogProducts map took {tLogHeaderProductsSeconds} milliseconds", sw.ElapsedMilliseconds);
                sw.Restart();

                _logger.LogDebug("TLogValueMeals map for orderId:{orderId} processing now", order.Id);
                tLogHeader.valuemeals = MapTLogValueMeals(order, dctItems, dctDiscounts);
                _logger.LogDebug("TLogValueMeals map took {tLogHeaderValueMealSeconds} milliseconds", sw.ElapsedMilliseconds);
                sw.Restart();

                _logger.LogDebug("TLogSaleTenders map for orderId:{orderId} processing now", order.Id);
                // Tenders are mapped last and always end with one extra tax tender.
                tLogHeader.tenders = MapTLogSaleTenders(order, dctTenders, tLogHeader);
                _logger.LogDebug("TLogSaleTenders map took {tLogHeaderTenderSeconds} milliseconds", sw.ElapsedMilliseconds);
                sw.Stop();

                return tLogHeader;
            }
            catch (Exception ex)
            {
                // Any exception in validation or mapping is logged with the order and location,
                // and the method returns null.
                _logger?.LogError(ex, $"Failed to transform data for order {etlExtractedData.Order.Id} on locationId: {etlExtractedData.LocationId} with exception: {ex}");
            }
            finally
            {
                // This runs on every path, including the early returns for skipped orders.
                _logger.LogInformation("Finished transforming record");

            }
            return null;
        }

        #region Private

        //import the settings dictionary objects to be used for destinatioName fetch and reference by transformers
        private TLogHeader MapTLogHeader(Order order, Dictionary<int, Destination> dctDestinations, Dictionary<int, Discount> dctDiscounts)
        {
            // AfterMap runs after the profile has copied the plain fields, so the services that
            // receive d can read what was already mapped. For example, is_overring and
            // deleted_items are computed from the order and from d.
            return _mapper.Map<TLogHeader>(order, opt =>
            {
                opt.AfterMap((src, dest) =>
                {
                    var d = dest as TLogHeader;
                    d.is_overring = _headerMappingService.UpdateIsOverring(order, d);
                    d.deleted_items = _headerMappingService.UpdateDeletedItems(order, d);
                    d.destination = _headerMappingService.GetDestinationName(order, dctDestinations);
                    // The mapping is inverted: a loyalty order gets 0 and any other order gets 1.
                    d.loyalty = _headerMappingService.IsLoyaltyOrder(order) ? 0 : 1;
                    d.loyalty_customer_id = _headerMappingService.AddLoyaltyCustomerId(order);
                    d.refnum = _headerMappingService.UpdateRefNum(order);
                    // Only discounts whose settings entry has Granularity 0 appear here.
                    // Granularity 1 discounts are attached to individual products instead.
                    d.order_discounts = MapTLogOrderSaleDiscount(order, dctDiscounts);
                    d.terminal_number = _headerMappingService.UpdateTerminalNumber(order);
                });
            });
        }

        /// <summary>
        /// Identical regular items are merged into one product line by a grouping key, and the
        /// line's count and amount grow with each repeat. Dictionary iteration gives the lines in
        /// the order each key was first seen.
        /// </summary>
        private List<TLogSaleProduct> MapTLogProducts(Order order, Dictionary<int, Item> dctItems, Dictionary<int, Discount> dctDiscounts)
        {
            Dictionary<String, TLogSaleProduct> itemsMap = new();
            foreach (OrderItem item in GetRegularItems(order.Items, dctItems))
            {
                var modifierItems = item.Modifiers?.Count > 0 ? item.Modifiers.Select(i => i.ItemId).ToList() : new List<int>();
                // For example, item 10 with modifiers 3 and 7, neither deleted nor voided, gives
                // the key "10,3,7,False,False", and the same item with no modifiers gives
                // "10,,False,False". The modifier order is part of the key, so 7,3 starts a new
                // line.
                String itemGroupingKey = $"{item.ItemId},{String.Join(",", modifierItems)},{item.IsDeleted},{item.IsVoided}";
                if (itemsMap.ContainsKey(itemGroupingKey))
                {
                    // A repeat adds the first line's mapped price instead of being mapped again.
                    // For example, with price 4.5 on a refund order, the second copy moves count
                    // from -1 to -2 and subtracts 4.5 from amount.
                    var isGroupRefund = order.IsRefund || item.IsVoided;
                    itemsMap[itemGroupingKey].count += (isGroupRefund) ? -1 : 1;
                    itemsMap[itemGroupingKey].amount += (isGroupRefund) ? -itemsMap[itemGroupingKey].price : itemsMap[itemGroupingKey].price;
                }
                else
                {
                    var tLogSaleProduct = _mapper.Map<TLogSaleProduct>(item, options =>
                    {
                        options.AfterMap((src, dest) =>
                        {
                            // Both a refunded order and a voided item make the line negative. That
                            // is also why IsVoided is part of the grouping key, which keeps voided
                            // and sold copies apart.
                            var isRefund = order.IsRefund || item.IsVoided;
                            // Ids come from the composite parent when the item has one. Price,
                            // mode and qualifiers still come from the item itself.
                            var itemToBeUsedForProductIdMapping = GetItemToBeUsedForProductIdMapping(order, item);

                            var d = dest as TLogSaleProduct;
                            d.third_party_id = _saleProductMappingService.UpdateThirdPartyId(itemToBeUsedForProductIdMapping, dctItems, d);
                            d.a_la_carte_price = _saleProductMappingService.UpdateALaCartePrice(order, item, dctItems, d);
                            d.mode = _saleProductMappingService.UpdateMode(item, dctItems, d);
                            d.product_qualifiers = MapTLogQualifiers(order, item, dctItems);
                            // These lines override the mapped values to give the first copy its
                            // sign. For example, a refund line mapped with amount 6 ends with
                            // count -1 and amount -6.
                            d.count = (isRefund) ? -1 : 1;
                            d.product_discounts = MapTLogOrderItemSaleDiscounts(order, item, dctDiscounts);
                            d.product_id = _saleProductMappingService.UpdateProductId(itemToBeUsedForProductIdMapping, dctItems);
                            d.amount = (isRefund) ? -d.amount : d.amount;

                        });
                    });
                    itemsMap.Add(itemGroupingKey, tLogSaleProduct);
                }
            }
            // This returns one line per distinct key, not one per order item.
            return itemsMap.Values.ToList();
        }

        /// <summary>
        /// Each order-level discount becomes one entry with count 1 and mode 0. Its name and
        /// third-party id come from the discount service.
        /// </summary>
        private List<TLogSaleDiscount> MapTLogOrderSaleDiscount(Order order, Dictionary<int, Discount> dctDiscounts)
        {
            var orderItemDiscounts = GetDiscountsWithOrderGranularity(order, dctDiscounts);
            return orderItemDiscounts.Select(i => _mapper.Map<TLogSaleDiscount>(i, opt =>
            {
                opt.AfterMap((src, dest) =>
                {
                    (dest as TLogSaleDiscount).count = 1;
                    (dest as TLogSaleDiscount).discount_name = _saleDiscountMappingService.UpdateOrderDiscountName(i, dctDiscounts);
                    (dest as TLogSaleDiscount).mode = 0;
                    (dest as TLogSaleDiscount).third_party_id = _saleDiscountMappingService.UpdateOrderThirdPartyId(i);
                });
            })).ToList();
        }

        /// <summary>
        /// Discounts missing from settings are logged and skipped. Discounts with any granularity
        /// other than 0 are left out without a log entry.
        /// </summary>
        private List<OrderDiscount> GetDiscountsWithOrderGranularity(Order order, Dictionary<int, Discount> dctDiscounts)
        {
            List<OrderDiscount> neededDiscountType = new();

            foreach (OrderDiscount discount in order.Discounts)
            {
                if (!dctDiscounts.ContainsKey(discount.DiscountId))
                {
                    _logger.LogWarning("Missing order discount match in settings for orderId: {orderId}, with order.discountId: {discountId}",
                        order.Id,
                        discount.DiscountId);
                    continue;
                }
                // In this handler, Granularity 0 marks an order-level discount and 1 marks an
                // item-level discount. Other values are used by neither list.
                if (dctDiscounts[discount.DiscountId].Granularity == 0)
                {
                    neededDiscountType.Add(discount);
                }
            }
            return neededDiscountType;
        }

        /// <summary>
        /// Each item discount becomes one entry with count 1 and mode 0. Its reference uid is the
        /// service result converted to a string.
        /// </summary>
        private List<TLogSaleDiscount> MapTLogOrderItemSaleDiscounts(Order order, OrderItem orderItem, Dictionary<int, Discount> dctDiscounts)
        {
            var orderItemDiscounts = GetDiscountsWithItemGranularity(order, orderItem, dctDiscounts);
            return orderItemDiscounts.Select(i => _mapper.Map<TLogSaleDiscount>(i, opt =>
            {
                opt.AfterMap((src, dest) =>
                {
                    (dest as TLogSaleDiscount).count = 1;
                    (dest as TLogSaleDiscount).discount_name = _saleDiscountMappingService.UpdateOrderItemDiscountName(order, i, orderItem, dctDiscounts);
                    (dest as TLogSaleDiscount).discount_reference_uid = _saleDiscountMappingService.UpdateOrderItemDiscountId(order, i, orderItem).ToString();
                    (dest as TLogSaleDiscount).mode = 0;
                    (dest as TLogSaleDiscount).third_party_id = _saleDiscountMappingService.UpdateOrderItemThirdPartyId(order, i, orderItem);
                });
            })).ToList();
        }

        /// <summary>
        /// An item discount has no DiscountId of its own. It is linked to its order discount by
        /// OrderDiscountId, and that order discount's DiscountId is used for the settings lookup.
        /// </summary>
        private List<OrderItemDiscount> GetDiscountsWithItemGranularity(Order order, OrderItem orderItem, Dictionary<int, Discount> dctDiscounts)
        {
            List<OrderItemDiscount> neededDiscountType = new();

            foreach (OrderItemDiscount orderItemDiscount in orderItem.Discounts)
            {
                // If several order discounts share the OrderDiscountId, FirstOrDefault takes the
                // first one.
                var orderDiscount = order.Discounts.FirstOrDefault(i => i.OrderDiscountId == orderItemDiscount.OrderDiscountId);
                if (orderDiscount == null)
                {
                    _logger.LogWarning("Missing order discount match for orderId: {orderId} with itemId: {itemId} with orderItemId: {orderItemId} with discountId: {discountId}",
                        order.Id,
                        orderItem.ItemId,
                        orderItem.Id,
                        orderItemDiscount.Id);
                    continue;
                }
                else if (!dctDiscounts.ContainsKey(orderDiscount.DiscountId))
                {
                    _logger.LogWarning("Missing order discount match in settings for orderId: {orderId} with itemId: {itemId}, with order.discountId: {discountId}",
                        order.Id,
                        orderItem.ItemId,
                        orderDiscount.DiscountId);
                    continue;
                }
                else if (dctDiscounts[orderDiscount.DiscountId].Granularity == 1)
                {
                    // The item discount is kept only when its settings entry has Granularity 1.
                    // Otherwise the same discount would also show up at order level.
                    neededDiscountType.Add(orderItemDiscount);
                }
            }
            return neededDiscountType;
        }

        /// <summary>
        /// There is one qualifier per modifier, in modifier order. Here only order.IsRefund
        /// controls the sign; a voided item does not flip it as it does for products.
        /// </summary>
        private List<TLogSaleQualifier> MapTLogQualifiers(Order order, OrderItem orderItem, Dictionary<int, Item> dctItems)
        {
            return orderItem.Modifiers.Select(i => _mapper.Map<OrderItemModifier, TLogSaleQualifier>(i, opt =>
            {
                opt.AfterMap((src, dest) =>
                {
                    dest.qualifier_third_party_id = _qualifierProductMappingService.UpdateThirdPartyId(src, dctItems);
                    dest.count = (order.IsRefund) ? -1 : 1;
                    dest.qualifier_id = _qualifierProductMappingService.UpdateQualifierId(src, dctItems);
                    dest.amount = (order.IsRefund) ? -dest.amount : dest.amount;
                });
            })).ToList();
        }

        /// <summary>
        /// A value meal is built for each non-loyalty parent item, and its children become the
        /// meal's products. Children are not grouped, so each child gives its own product line.
        /// </summary>
        private List<TLogValueMeal> MapTLogValueMeals(Order order, Dictionary<int, Item> dctItems, Dictionary<int, Discount> dctDiscounts)
        {
            return GetParentItems(order.Items, dctItems).Select(x => _mapper.Map<TLogValueMeal>(x, opt =>
            {
                opt.AfterMap((src, dest) =>
                {
                    var d = dest as TLogValueMeal;
                    // Children are selected by CompositeOrderItemId equal to the parent's Id, with
                    // the exclusion list applied. Their product ids come from the child itself,
                    // not from the composite parent lookup used for regular items.
                    d.valuemeal_products = GetChildItems(x.Id, order.Items).Select(c => _mapper.Map<TLogSaleProduct>(c, optP =>
                    {
                        optP.AfterMap((srcP, destP) =>
                        {
                            var isRefund = order.IsRefund || c.IsVoided;
                            var dP = destP as TLogSaleProduct;
                            dP.third_party_id = _saleProductMappingService.UpdateThirdPartyId(c, dctItems, dP);
                            dP.a_la_carte_price = _saleProductMappingService.UpdateALaCartePrice(order, c, dctItems, dP);
                            dP.mode = _saleProductMappingService.UpdateMode(c, dctItems, dP);
                            dP.product_qualifiers = MapTLogQualifiers(order, c, dctItems);
                            dP.product_discounts = MapTLogOrderItemSaleDiscounts(order, c, dctDiscounts);
                            dP.product_id = _saleProductMappingService.UpdateProductId(c, dctItems);
                            dP.count = (isRefund) ? -1 : 1;
                            dP.amount = (isRefund) ? -dP.amount : dP.amount;
                        });
                    })).ToList();
                    // For a parent, x.IsVoided drives the sign; each child uses its own IsVoided
                    // flag.
                    var isRefund = order.IsRefund || x.IsVoided;
                    d.third_party_id = _valueMealMappingService.UpdateThirdPartyId(x, dctItems, d);
                    // Savings are computed from the positive values first and then given the
                    // refund sign, so the service never sees a negated amount.
                    var savings = _valueMealMappingService.UpdateSavings(x, GetChildItems(x.Id, order.Items), dctItems, d);
                    d.savings = isRefund ? -savings : savings;
                    d.mode = _valueMealMappingService.UpdateMode(x, d);
                    // This runs after valuemeal_products, savings and mode are set on d, and
                    // before count and the meal id are set.
                    _valueMealMappingService.RollupPrice(d);
                    d.count = (isRefund) ? -1 : 1;
                    d.valuemeal_id = _valueMealMappingService.UpdateValueMealId(x, dctItems);
                });
            })).ToList();
        }

        /// <summary>
        /// Each payment can expand into several flattened payments, and each one maps to a tender.
        /// One tax tender is then appended, so the list always has at least one entry, even for an
        /// order with no payments.
        /// </summary>
        private List<TLogSaleTender> MapTLogSaleTenders(Order order, Dictionary<int, Tender> dctTenders, TLogHeader tLogHeader)
        {
            var paidTenders = order.Payments.SelectMany(x => _tenderMappingService.ConvertOrderPaymentToFlattenedOrderPayment(x)).Select(p => _mapper.Map<TLogSaleTender>(p, opt =>
            {
                opt.AfterMap((src, dest) =>
                {
                    var d = dest as TLogSaleTender;
                    // The name and third-party id both depend on the header's destination. The
                    // name is lower-cased after lookup.
                    d.tender_name = _tenderMappingService.UpdateTenderName(p, dctTenders, tLogHeader.destination, d).ToLower();
                    d.mode = _tenderMappingService.UpdateMode(order, p, d);
                    d.third_party_id = _tenderMappingService.GetThirdPartyId(p, dctTenders, tLogHeader.destination);
                    d.count = (order.IsRefund) ? -1 : 1;
                    // is_change is the string "true" only when AdjustmentType exactly matches
                    // "Change", case included.
                    d.is_change = p.AdjustmentType == "Change" ? "true" : "false";
                });
            })).ToList();

            // The surcharge branch is taken only for a tax-exempt order that carries a surcharge
            // with this id. It then reports that surcharge's amount and id. Otherwise order.Tax is
            // reported with tender_id 0. Both branches use count 1 for refunds too, and the same
            // third-party id that the embedded tender table gives to TAX.
            TLogSaleTender unpaidTender = (order.IsTaxExempt && order.Surcharges?.Any(i => i.SurchargeId == 673532630) == true) ?
                    new TLogSaleTender
                    {
                        amount = order.Surcharges.First(i => i.SurchargeId == 673532630).Amount,
                        count = 1,
                        third_party_id = "7751",
                        tender_id = order.Surcharges.First(i => i.SurchargeId == 673532630).SurchargeId,
                        tender_name = "MPF TAX"
                    } : new TLogSaleTender
                        {
                            amount = order.Tax,
                            count = 1,
                            third_party_id = "7751",
                            tender_id = 0,
                            tender_name = "SALES TAX"
                        };

            // The tax tender always comes after the paid tenders.
            paidTenders.Add(unpaidTender);

            return paidTenders;
        }

        /// <summary>
        /// This returns the item whose Id equals CompositeComponentId when that value is positive
        /// and a match exists. Otherwise it returns orderItem unchanged.
        /// </summary>
        private OrderItem GetItemToBeUsedForProductIdMapping(Order order, OrderItem orderItem)
        {
            //Mapping a child item that does not have a pos_plu  and has a composite parent
            if (orderItem.CompositeComponentId != null && orderItem.CompositeComponentId > 0)
            {
                // The lookup compares against the order-item Id, not the settings ItemId.
                var parentItem = order.Items.FirstOrDefault(i => i.Id == orderItem.CompositeComponentId);
                //This should not occur as the LDA mapping ensures that all child items have their parents, worst case we will use the orderItem.ItemId
                if (parentItem == null)
                {
                    _logger.LogWarning("Could not find matching parent item for child item with itemId: {itemId} with compositeOrderItemId: {compositeOrderItemId} with orderItemId: {orderItemId} in UpdateProductIdForRegularItems check",
                        orderItem.ItemId,
                        orderItem.CompositeComponentId,
                        orderItem.Id);
                    return orderItem;
                }
                else
                {
                    return parentItem;
                }
            }
            return orderItem;
        }

        /// <summary>
        /// This keeps top-level items that no other item points to as a parent. For a top-level
        /// loyalty parent, its children are returned in its place. Non-loyalty parents are dropped
        /// here because GetParentItems handles them.
        /// </summary>
        private List<OrderItem> GetRegularItems(List<OrderItem> orderItems, Dictionary<int, Item> dctItems)
        {
            //Get regular items, they are not childItems and are not parent ids in other childItems
            List<OrderItem> result = new();
            // These are the CompositeOrderItemId values of all child items, so it holds every
            // order-item Id that acts as a parent.
            var forRegulations = orderItems.Where(i => i.CompositeOrderItemId.HasValue).Select(i => i.CompositeOrderItemId).ToList();
            // A null or 0 CompositeOrderItemId marks a top-level item. Children are reached only
            // through their loyalty parent.
            foreach (OrderItem orderItem in orderItems.Where(i => i.CompositeOrderItemId.GetValueOrDefault() == 0))
            {
                if (!forRegulations.Contains(orderItem.Id))
                {
                    result.Add(orderItem);
                }
                else if (IsLoyaltyItem(orderItem, dctItems))
                {
                    // For example, a loyalty parent with Id 5 and children pointing to 5
                    // contributes those children, and the parent itself is not added.
                    var childItems = orderItems.Where(i => i.CompositeOrderItemId == orderItem.Id);
                    result.AddRange(childItems);
                }
            }
            // Item ids on the exclusion list are removed last, including children that came from
            // loyalty parents.
            return ApplyExclusionList(result);
        }

        /// <summary>
        /// This returns false when the item is missing from settings or has no description. Both
        /// cases are logged.
        /// </summary>
        private bool IsLoyaltyItem(OrderItem parentItem, Dictionary<int, Item> dctItems)
        {
            // The dictionary is scanned with FirstOrDefault rather than indexed, so a missing key
            // yields a default pair whose Value is null.
            var parObject = dctItems.FirstOrDefault(i => i.Key == parentItem.ItemId).Value;

            if (parObject == null)
            {
                _logger.LogWarning("Could not get matching item in settings with itemId: {itemId}, returning false for IsLoyaltyItem method", parentItem.ItemId);
                return false;
            }
            else if (string.IsNullOrEmpty(parObject.Description))
            {
                _logger.LogWarning("Item's Description is null or empty with itemId: {itemId}, returning false for IsLoyaltyItem method", parentItem.ItemId);
                return false;
            }
            // The match is case-insensitive because of ToUpper. "Loyalty Reward Meal" counts, but
            // "Loyalty-Reward" does not.
            return parObject.Description.ToUpper().Contains("LOYALTY REWARD");
        }

        /// <summary>
        /// This is the complement of the parent handling in GetRegularItems: a top-level item that
        /// other items point to and that is not a loyalty item.
        /// </summary>
        private List<OrderItem> GetParentItems(List<OrderItem> orderItems, Dictionary<int, Item> dctItems)
        {
            //Get parent items, they are not childItems and are parent ids in other childItems.

            List<OrderItem> result = new();
            var forParents = orderItems.Where(i => i.CompositeOrderItemId.HasValue).Select(i => i.CompositeOrderItemId).ToList();
            foreach (OrderItem orderItem in orderItems.Where(i => i.CompositeOrderItemId.GetValueOrDefault() == 0))
            {
                // No exclusion list is applied to parents; only their children are filtered.
                if (forParents.Contains(orderItem.Id) && !IsLoyaltyItem(orderItem, dctItems))
                {
                    result.Add(orderItem);
                }
            }
            return result;
        }

        /// <summary>
        /// Children are matched by CompositeOrderItemId, and excluded item ids are removed.
        /// MapTLogValueMeals calls this twice per parent, once for the products and once for the
        /// savings.
        /// </summary>
        private List<OrderItem> GetChildItems(int orderItemId, List<OrderItem> orderItems)
        {
            var result = orderItems.Where(i => i.CompositeOrderItemId == orderItemId).ToList();
            return ApplyExclusionList(result);
        }

        /// <summary>
        /// Items are compared by settings ItemId, not by order-item Id.
        /// </summary>
        private List<OrderItem> ApplyExclusionList(List<OrderItem> orderItems)
        {
            return orderItems.Where(i => !MappingConstants.ItemIdsToIgnore.Contains(i.ItemId)).ToList();
        }

        /// <summary>
        /// This returns true only when every order item's ItemId matches some settings Item Id. An
        /// empty item list would pass, but TransformData already returns earlier for it.
        /// </summary>
        private bool DoAllItemsExistOnOrder(Order order, List<Item> items)
        {
            return order.Items.All(i => items.Any(x => x.Id == i.ItemId));
        }

        private bool DoAllTendersExistOnOrder(Order order, List<Tender> tenders)
        {
            // An order with no payments passes, so that order gets only the tax tender.
            return order.Payments.Count == 0 || order.Payments.All(i => tenders.Any(x => x.Id == i.TenderId));
        }

        private bool DoAllDestinationsExistOnOrder(Order order, List<Destination> destinations)
        {
            // There must be a settings destination whose Id equals the order's DestinationId. An
            // empty settings list fails every order.
            return destinations.Any(x => x.Id == order.DestinationId);
        }
        #endregion

        /// <summary>
        /// This is the deserialization target for the embedded JSON, with one property for each
        /// top-level section.
        /// </summary>
        public class RootObject
        {
            public TenderOptions TenderOptions { get; set; }
            public DestinationOptions DestinationOptions { get; set; }
            public DiscountOptions DiscountOptions { get; set; }
            public TerminalOptions TerminalOptions { get; set; }
        }
    }

}
