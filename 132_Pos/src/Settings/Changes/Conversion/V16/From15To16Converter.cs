/*
 * Converts a settings changeset from version 15 to version 16 by running a fixed list of per-path
 * conversions through ChangesetConverter. Most entries ignore one property at one path. The
 * smart-group, ordering and item-group entries also need the location settings, which they reach
 * through a lambda that reads a thread-static field. Execute sets that field for the length of the
 * run.
 */
using System;
using System.Collections.Generic;

namespace Pos.Settings.Changes.Conversion.V16
{

    internal class From15To16Converter : IChangesetConverter
    {
        /// <summary>
        /// Thread-static, so concurrent conversions each see their own settings through the shared
        /// static lambdas; it is null outside Execute.
        /// </summary>
        [ThreadStatic]
        private static ILocationSettings _settings;

        /// <summary>
        /// Every call shares this list; the ordering entry is placed ahead of the entry that
        /// ignores UseConversationalOrdering, the property it copies from.
        /// </summary>
        private static readonly List<ChangesetConversion> _conversions = new List<ChangesetConversion>
        {
            new IgnoredPropertyConversion("$/Options/Loyalty/ProviderOptions", "CreateCheckInOnOrderClose"),
            new IgnoredPropertyConversion("$/KitchenQueues/LoadBalanceOverrides", "OverrideKitchenQueues"),
            new SmartGroupConversion("$/SmartGroups", () => _settings),
            new IgnoredPropertyConversion("$/SecurityLevels", "AssignMenu"),
            new IgnoredPropertyConversion("$/LoyaltyPlans", "QuantityRequired"),
            new IgnoredPropertyConversion("$/LoyaltyPlans", "ItemPlanRequirement"),
            new IgnoredPropertyConversion("$/Destinations", "ReminderMessage"),
            new IgnoredPropertyConversion("$/Options/OnlineOrdering", "DesktopSkin"),
            new OrderingOptionsConversion("$/Options/Ordering", () => _settings),
            new IgnoredPropertyConversion("$/Options/Ordering", "UseConversationalOrdering"),
            new PromotionItemGroupConverter("$/ItemGroups", () => _settings),
            new IgnoredPropertyConversion("$/KitchenQueues", "BumpFromAllQueues"),
            new IgnoredPropertyConversion("$/Options/Labor/Overtime", "RateSource"),
        };

        public void Execute(Changeset changeset, ILocationSettings settings)
        {
            try
            {
                _settings = settings;
                var converter = new ChangesetConverter(changeset, _conversions);
                
                converter.Execute();
            }
            finally
            {
                // Clearing the field in finally keeps the settings from staying on this thread
                // after a run ends, whether it finished or threw.
                _settings = null;
            }
        }
    }
}
