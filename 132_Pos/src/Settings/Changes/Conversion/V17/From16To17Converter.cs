using System;
using System.Collections.Generic;
using Pos.Settings.Changes.Conversion.V16;

namespace Pos.Settings.Changes.Conversion.V17
{
    using Options = Pos.Options;

    /// <summary>
    /// Upgrades changesets from version 16 to 17; the rest of the list drops properties that no
    /// longer exist.
    /// </summary>
    internal class From16To17Converter : IChangesetConverter
    {
        public void Execute(Changeset changeset,
                            ILocationSettings settings)
        {
            try
            {
                _settings = settings;
                var converter = new ChangesetConverter(changeset, _conversions);
                converter.Execute();
            }
            finally
            {
                _settings = null;
            }
        }

        [ThreadStatic]
        private static ILocationSettings _settings;

        private static readonly List<ChangesetConversion> _conversions =
            new List<ChangesetConversion>
            {
                new OrderReductionPromotionReductionTypeConversion("$/Promotions", () => _settings),
                new RegisterTerminalAllowMasterConversion("$/Terminals", () => _settings),
                new IgnoredPropertyConversion("$/PaymentDevices", "PromptForPaymentMethod"),
                new IgnoredPropertyConversion("$/PaymentDevices", "PaymentMethods"),
                new IgnoredPropertyConversion("$/Options/Loyalty/ProviderOptions", "CreateCheckInOnOrderClose"),
                new IgnoredPropertyConversion("$/KitchenQueues/LoadBalanceOverrides", "OverrideKitchenQueues"),
                new SmartGroupConversion("$/SmartGroups", () => _settings),
                new IgnoredPropertyConversion("$/SecurityLevels", "AssignMenu"),
                new IgnoredPropertyConversion("$/LoyaltyPlans", "QuantityRequired"),
                new IgnoredPropertyConversion("$/LoyaltyPlans", "ItemPlanRequirement"),
                new IgnoredPropertyConversion("$/Destinations", "ReminderMessage"),
                new IgnoredPropertyConversion("$/Options/OnlineOrdering", "DesktopSkin"),
                new IgnoredPropertyConversion("$/Options/Ordering", "UseConversationalOrdering"),
                new IgnoredPropertyConversion("$/KitchenQueues", "BumpFromAllQueues"),
                new IgnoredPropertyConversion("$/Options/Labor/Overtime", "RateSource")
            };
    }
}
