/*
 * Builds the order summary lines for the terminal's primary and secondary views, skipping either
 * one that is null. UpdateProperties should run before Update, because each new line takes the
 * font name and size stored by it; before that call they are null and 0. Update rebuilds the whole
 * list on each call and replaces SummaryItemModels with it.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using Pos.Kitchen.Interfaces.DataAccess;
using Pos.Kitchen.Interfaces.Factories;
using Pos.Kitchen.Interfaces.Models;
using Pos.State.Kitchen;
using Pos.State.Ordering;

namespace Pos.Kitchen.Models
{
    /// <summary>
    /// The order summary: for each of the terminal's views, the unbumped items of its displayed
    /// orders, like items (same item, modifiers and note) added up into one line.
    /// </summary>
    public class SummaryDisplayModel : ISummaryDisplayModel
    {
        private readonly ILogger<ISummaryDisplayModel> _logger;
        private readonly IKitchenStateRepository _stateRepository;
        private readonly ISummaryFactory _summaryFactory;

        public SummaryDisplayModel(ILogger<ISummaryDisplayModel> logger, IKitchenStateRepository stateRepository, ISummaryFactory summaryFactory)
        {
            _logger = logger;
            _stateRepository = stateRepository;
            _summaryFactory = summaryFactory;
        }

        public bool IsTouchScreenEnabled { get; private set; }
        public string OrderItemFontName { get; private set; }
        public double OrderItemFontSize { get; private set; }
        public List<ISummaryItemModel> SummaryItemModels { get; private set; } = new List<ISummaryItemModel>();

        public void Update()
        {
            var summaryItems = new List<ISummaryItemModel>();
            foreach (var viewState in new[] { _stateRepository.PrimaryKitchenViewState, _stateRepository.SecondaryKitchenViewState }.Where(x => x != null))
            {
                // Lines are merged only within one view. The dictionary starts empty for each
                // view, so the same item in both views gives two lines.
                var linesByKey = new Dictionary<string, ISummaryItemModel>();
                foreach (var kitchenOrder in _stateRepository.GetDisplayedKitchenViewOrders(viewState.Id))
                {
                    // Bumped and voided items are left out, and ToList walks a copy of the items.
                    foreach (KitchenOrderItem orderItem in kitchenOrder.Items.ToList().Where(x => !x.IsBumped && !x.Voided))
                    {
                        var modifiers = orderItem.Modifiers?.Values.Select(x => x.GetFullDescription()) ?? Enumerable.Empty<string>();
                        // The key joins the item id, the modifier descriptions in order and the
                        // note with "|". For example, item 12 with one modifier "No onion" and no
                        // note gives "12|No onion|". Quantities 2 and 1 in two orders then make
                        // one line with quantity 3, which keeps the first item's description.
                        var key = $"{orderItem.ItemId}|{string.Join("|", modifiers)}|{orderItem.Note}";
                        if (linesByKey.TryGetValue(key, out var line))
                        {
                            line.Quantity += orderItem.Quantity;
                            continue;
                        }

                        line = _summaryFactory.CreateSummaryItemModel();
                        line.UpdateProperties(OrderItemFontName, OrderItemFontSize, orderItem, OrderEntryType.Item, viewState.KitchenViewName);
                        linesByKey.Add(key, line);
                        summaryItems.Add(line);
                    }
                }
            }

            // The new list replaces the old one in a single assignment instead of being changed in
            // place.
            SummaryItemModels = summaryItems;
            _logger.LogDebug($"Kitchen-Summary: {summaryItems.Count} summary lines.");
        }

        public void UpdateProperties()
        {
            IsTouchScreenEnabled = _stateRepository.IsTouchScreenEnabled;
            OrderItemFontName = _stateRepository.PrimaryKitchenViewState.OrderItemFontName;
            OrderItemFontSize = _stateRepository.PrimaryKitchenViewState.OrderItemFontSize;
        }

        public void Dispose()
        {
        }
    }
}
