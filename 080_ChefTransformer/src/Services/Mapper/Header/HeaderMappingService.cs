/*
 * Turns an order into header-level values: a void classification, a deleted-items flag,
 * destination and terminal codes, a reference number read from an item note, and a loyalty
 * customer id. Destination and terminal codes come from options bound into DestinationOptions and
 * TerminalOptions. Each of these holds a Default plus a list of GenericMap entries, whose Ids are
 * matched and whose BKId is returned. The methods do not depend on each other: each reads the
 * order and, for some, the injected options, and returns one value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Chef.Common.Mapping;
using Chef.Common.Persistence.Historical;
using Chef.Common.Persistence.Settings;
using Chef.Common.TLog.Header;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Chef.Transformer.Services.Mapper.Header
{
    /// <summary>
    /// Configuration for destination codes: Default is the name used when the order's destination
    /// is not found, and each Destinations entry maps a set of names (Ids) to a code (BKId).
    /// </summary>
    public class DestinationOptions
    {
        public string Default { get; set; }

        public List<GenericMap> Destinations { get; set; }
    }

    public class HeaderMappingService : IHeaderMappingService
    {
        private readonly ILogger _logger;
        private readonly DestinationOptions _destinationOptions;
        private readonly TerminalOptions _terminalOptions;

        public HeaderMappingService(ILogger logger, IOptions<DestinationOptions> destinationOptions,
            IOptions<TerminalOptions> terminalOptions)
        {
            _logger = logger;
            _destinationOptions = destinationOptions.Value;
            _terminalOptions = terminalOptions.Value;
        }

        /// <summary>
        /// Refunds always count as fully overridden. Otherwise the voided items decide: with 3
        /// items, 1 voided gives PartialItems, 3 voided gives AllItems, and none gives NoVoids.
        /// </summary>
        public int UpdateIsOverring(Order order, TLogHeader currentHeader)
        {
            if (order.IsRefund)
            {
                return (int) IsOverring.AllItems;
            }

            var deletedItems = order.Items.Where(i => i.IsVoided).ToList();
            if (deletedItems.Count != 0)
            {
                if (deletedItems.Count != order.Items.Count)
                {
                    return (int)IsOverring.PartialItems;
                } else
                {
                    return (int)IsOverring.AllItems;
                }
            }

            return (int) IsOverring.NoVoids;
        }

        public int UpdateDeletedItems(Order order, TLogHeader currentHeader)
        {
            // An order counts as having deletions only if some item is deleted and no payment has
            // been recorded yet.
            return order.Items.Any(i => i.IsDeleted) && order.Payments.Count == 0
                ? (int) DeletedItems.IsDeleted
                : (int) DeletedItems.NoDeletes;
        }

        public string GetDestinationName(Order order, Dictionary<int, Destination> destinations)
        {
            // A missing destination id, or a destination whose Name is null, falls back to the
            // configured Default name.
            var destinationName = destinations.FirstOrDefault(x => x.Key == order.DestinationId).Value?.Name
                                  ?? _destinationOptions.Default;

            var destination = _destinationOptions.Destinations
                .FirstOrDefault(i => i.Ids.Contains(destinationName));

            // A matched entry with an empty BKId is treated like no match, so the lowercased name
            // is returned instead.
            if (!string.IsNullOrEmpty(destination?.BKId))
            {
                return destination.BKId;
            }

            return destinationName.ToLower();
        }

        public string AddLoyaltyCustomerId(Order order)
        {
            // The lookup entry is read only when the customer-title entry is present. A malformed
            // JSON value makes Deserialize throw, and nothing here catches it.
            if (order.AdditionalData?.Any(i => i.Name == "VELDALIX_CustomerTitle") == true)
            {
                var jsonString = order.AdditionalData?.FirstOrDefault(i => i.Name == "VELDALIX_Lookup")?.Value ??
                                 String.Empty;
                if (!string.IsNullOrEmpty(jsonString))
                {
                    var serialized = JsonSerializer.Deserialize<VeldalixIdentityResponse>(jsonString);
                    return serialized?.LoyaltyUser?.Id ?? String.Empty;
                }
            }

            return String.Empty;
        }

        public bool IsLoyaltyOrder(Order order)
        {
            return order.AdditionalData?.Any(i => i.Name == "VELDALIX_CustomerTitle") == true;
        }

        public string UpdateRefNum(Order order)
        {
            // Only notes on items with this fixed ItemId are considered, and empty notes are
            // dropped.
            var filteredItems = order.Items.Where(i => i.ItemId == 673517478 && !string.IsNullOrEmpty(i.Note)).ToList();
            if (filteredItems.Any())
            {
                // There will likely only be one match, but just in case find the first match
                var firstMatch = filteredItems
                    .FirstOrDefault(i => i.Note.Contains("Order Code"));
                if (firstMatch != null)
                {
                    // The lazy pattern matches up to and including the first hyphen. The
                    // three-second timeout makes a runaway match throw RegexMatchTimeoutException.
                    var regex = new Regex(".*?-", RegexOptions.None,
                        TimeSpan.FromSeconds(3));

                    // Skips the first 11 characters, which is the length of the prefix minus one.
                    // Example: "Order Code: ABC-123" becomes " ABC-123", the match is " ABC-", and
                    // the result is "ABC".
                    var match = regex.Match(firstMatch.Note.Substring("Order Code: ".Length - 1));
                    if (!match.Success)
                    {
                        _logger.LogWarning(
                            "Could not parse item note information to get RefNum data with itemId: {itemId} and orderItemId: {orderItemId} with note data: {note}",
                            firstMatch.ItemId, firstMatch.Id, firstMatch.Note);
                        return null;
                    }

                    return match.Value.Trim().Split('-').First();
                }

                _logger.LogWarning("Could not find Order Code match in any entries with Menu Comment");
                return null;
            }

            return null;
        }

        public string UpdateTerminalNumber(Order order)
        {
            // The terminal id is compared as text against each entry's Ids. Only a null BKId falls
            // back to Default; an empty one is returned as is.
            var terminalNumber = _terminalOptions.Terminals
                .FirstOrDefault(i => i.Ids.Contains(order.TerminalId.ToString()))?.BKId;

            return terminalNumber ?? _terminalOptions.Default;
        }
    }

    public class TerminalOptions
    {
        public string Default { get; set; }

        public List<GenericMap> Terminals { get; set; }
    }
}
