/*
 * Finds the price of an item, or of a component inside a composite item, for a given moment and
 * destination. Every path reads the active price changes, which are filtered by flag, date,
 * weekday, time of day and destination and then sorted by ascending Id, so the lowest Id that
 * matches wins. The two-argument-list overloads are wrappers that read the collections from the
 * location settings given to the constructor. The overloads that take Items, PriceChanges and
 * PriceLevels directly need no settings.
 */
using System;
using System.Linq;
using Pos.Settings;

namespace Pos.State.Ordering.Calculation
{
    /// <summary>
    /// Prices items and combo components at a time and destination: an item on a price level
    /// takes the level's price; otherwise the first active price change that names the item
    /// replaces its own price.
    /// </summary>
    public class ItemPriceCalculator
    {
        /// <summary>
        /// Holds the collections the settings-based overloads read. It is null after the
        /// parameterless constructor.
        /// </summary>
        private readonly ILocationSettings _settings;

        /// <summary>
        /// Only the overloads that take their collections as arguments work with this constructor,
        /// because the settings-based ones dereference _settings.
        /// </summary>
        public ItemPriceCalculator()
        {
        }

        public ItemPriceCalculator(ILocationSettings settings)
        {
            _settings = settings;
        }

        public decimal GetPrice(int itemId, DateTime date, int destinationId, decimal currentStateVersion = 50.0160m)
        {
            // An unknown item gives a null price here, which GetValueOrDefault turns into 0.
            // Callers cannot tell a missing item from a free one.
            return GetPrice(_settings.Items, _settings.PriceChanges, _settings.PriceLevels, itemId, date, destinationId).GetValueOrDefault();
        }

        public decimal? GetPrice(Items items, PriceChanges priceChanges, PriceLevels priceLevels, int itemId, DateTime date, int destinationId)
        {
            var item = items.GetById(itemId);
            if (item == null)
                return null;

            // A PriceLevelId of 0 means the item has no level. A level that is set and found beats
            // any active price change. A level id that cannot be found falls through to the price
            // changes.
            if (item.PriceLevelId != 0)
            {
                var priceLevel = priceLevels?.GetById(item.PriceLevelId);
                if (priceLevel != null)
                    return priceLevel.Price;
            }

            // Only change entries that carry a Price count, so an entry without one does not hide
            // a later change. Example: item 5 is priced 2.50 by change 3 and 3.00 by change 7, so
            // the result is 2.50. With no match, the item's own Price is used.
            return GetItemPriceChange(priceChanges, itemId, date, destinationId)?.Price ?? item.Price;
        }

        public decimal? GetComponentItemPrice(decimal currentStateVersion, int itemId, int componentId, int compositeItemId, DateTime date, int destinationId)
        {
            return GetComponentItemPrice(_settings.PriceChanges, itemId, componentId, compositeItemId, date, destinationId);
        }

        public decimal? GetComponentItemPrice(PriceChanges priceChanges, int itemId, int componentId, int compositeItemId, DateTime date, int destinationId)
        {
            // There is no fallback. The result is null unless the first matching component change
            // lists this item with a price.
            return GetComponentPriceChange(priceChanges, componentId, compositeItemId, date, destinationId)?
                .ComponentItemPriceChanges?.FirstOrDefault(c => c.ItemId == itemId && c.Price.HasValue)?.Price;
        }

        public decimal? GetComponentPrice(decimal currentStateVersion, int componentId, int compositeItemId, DateTime date, int destinationId)
        {
            return GetComponentPrice(_settings.Items, _settings.PriceChanges, componentId, compositeItemId, date, destinationId);
        }

        /// <summary>
        /// The active price change's component price, else the component's own override price.
        /// </summary>
        public decimal? GetComponentPrice(Items items, PriceChanges priceChanges, int componentId, int compositeItemId, DateTime date, int destinationId)
        {
            var price = GetComponentPriceChange(priceChanges, componentId, compositeItemId, date, destinationId)?.Price;
            if (price.HasValue)
                return price;

            // The component's own Price applies only when OverridePrice is set. Otherwise the
            // result is null, and so is it for an unknown composite or component.
            var component = items.GetById(compositeItemId)?.Components?.FirstOrDefault(c => c.Id == componentId);
            return component != null && component.OverridePrice ? component.Price : null;
        }

        private static ComponentPriceChange GetComponentPriceChange(PriceChanges priceChanges, int componentId, int compositeItemId, DateTime date, int destinationId)
        {
            // Item entries without component changes are dropped before flattening, so SelectMany
            // never meets a null list. The first component entry found wins even if its Price is
            // null. In that case GetComponentPrice falls back to the override, while
            // GetComponentItemPrice still reads that entry's item list.
            return GetActivePriceChanges(priceChanges, date, destinationId)
                .SelectMany(p => p.ItemPriceChanges.Where(i => i.ItemId == compositeItemId && i.ComponentPriceChanges != null))
                .SelectMany(i => i.ComponentPriceChanges)
                .FirstOrDefault(c => c.ComponentId == componentId);
        }

        private static ItemPriceChange GetItemPriceChange(PriceChanges priceChanges, int itemId, DateTime date, int destinationId)
        {
            return GetActivePriceChanges(priceChanges, date, destinationId)
                .SelectMany(p => p.ItemPriceChanges)
                .FirstOrDefault(i => i.ItemId == itemId && i.Price.HasValue);
        }

        private static IOrderedEnumerable<PriceChange> GetActivePriceChanges(PriceChanges priceChanges, DateTime date, int destinationId)
        {
            // A null PriceChanges collection gives an empty sequence. Changes without item entries
            // are dropped here so callers can flatten them safely.
            return (priceChanges?.Values ?? Enumerable.Empty<PriceChange>())
                .Where(p => p.IsActive && p.ItemPriceChanges != null && IsActiveAt(p, date, destinationId))
                .OrderBy(p => p.Id);
        }

        // Date and time bounds are inclusive; no destinations means every destination.
        private static bool IsActiveAt(PriceChange priceChange, DateTime date, int destinationId)
        {
            // Only the calendar dates are compared, so a StartDate of the 1st at 23:00 still
            // admits 08:00 on the 1st.
            if (priceChange.EnforceDateRanges && (date.Date < priceChange.StartDate.Date || date.Date > priceChange.EndDate.Date))
                return false;
            if (priceChange.EnforceDays && !priceChange.IsAvailableThisDay(date.DayOfWeek))
                return false;
            // Only the time-of-day parts are compared, so the dates stored in StartTime and
            // EndTime do not matter.
            if (priceChange.EnforceTimeRanges && (date.TimeOfDay < priceChange.StartTime.TimeOfDay || date.TimeOfDay > priceChange.EndTime.TimeOfDay))
                return false;

            var destinations = priceChange.PriceChangeDestinations;
            return destinations == null || destinations.Count == 0 || destinations.Any(d => d.DestinationId == destinationId);
        }
    }
}
