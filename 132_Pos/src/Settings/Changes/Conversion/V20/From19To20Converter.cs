/*
 * Converts a version 19 settings changeset to version 20 by handing a fixed, static list of
 * conversions to ChangesetConverter. Conversions that need the location settings or the changeset
 * receive lambdas that read two thread-static fields, not values captured when the list is built,
 * so one shared list serves every call. Execute fills those fields for the current thread, runs
 * the converter, and clears them in a finally block, so the lambdas return non-null values only
 * while a conversion on that thread is running.
 */
using System;
using System.Collections.Generic;

namespace Pos.Settings.Changes.Conversion.V20
{

    public class From19To20Converter : IChangesetConverter
    {
        /// <summary>
        /// Thread-static so that Execute calls on different threads each see their own settings
        /// through the shared lambdas.
        /// </summary>
        [ThreadStatic]
        private static ILocationSettings _settings;

        /// <summary>
        /// Like the settings this field is thread-static and is cleared after Execute.
        /// </summary>
        [ThreadStatic]
        private static Changeset _changeset;

        /// <summary>
        /// Built once when the type is initialized, and each lambda reads its thread-static field
        /// only when invoked. Several conversions share a path, such as the three on
        /// "$/Options/Kitchen".
        /// </summary>
        private static readonly List<ChangesetConversion> _conversions = new List<ChangesetConversion>
        {
            new KitchenOptionsConversion("$/Options/Kitchen", () => _settings, () => _changeset),
            new IgnoredPropertyConversion("$/Options/Kitchen", "PrioritizeSubsequentSends"),
            new IgnoredPropertyConversion("$/Options/Kitchen", "SubsequentSendTextIndication"),
            new NodeNameConversion("$", "KeyIngredientSummaries", "KeyIngredients"),
            new PropertyNameConversion("$/KitchenQueues/KeyIngredientSummaries", "KeyIngredientSummaryId", "KeyIngredientId"),
            new PropertyNameConversion("$/Terminals", "KeypadId", "PrimaryKeypadId"),
            new KitchenTerminalsConversion("$/Terminals", () => _settings, () => _changeset),
            new KitchenQueuesKitchenDisplaysConversion("$/KitchenQueues", () => _settings, () => _changeset),
            new KeyIngredientsConversion("$/KitchenQueues", () => _settings, () => _changeset),
            new UpdateRerouteKitchenDisplayConversion(() => _settings),
            new KitchenSoundsConversion("$/Options/Kitchen/KitchenSounds", () => _settings),
            new IgnoredPropertyConversion("$/Options/Kitchen/KitchenSounds", "DestinationId"),
            new PropertyValueConversion("$/Panels/Controls", "Behavior", "EditSentItem", "EditSentItems"),
            new IgnoredPropertyConversion("$/Employees", "Ssn"),
            new SetDefaultSecureDevicesConversion("$/PaymentDevices", () => _settings),
            new PropertyNameConversion("$/Options/Kitchen/KitchenSounds/ValidTerminalIds", "Value", "Id"),
            new PropertyNameConversion("$/Options/Kitchen/KitchenSounds/ValidDestinationIds", "Value", "Id"),
            new NodeNameConversion("$/Options/Kitchen/KitchenSounds", "ValidDestinationIds", "ValidDestinations")
        };

        public void Execute(Changeset changeset, ILocationSettings settings)
        {
            try
            {
                // Both fields must be set before converter.Execute, because the conversions call
                // the lambdas while it runs.
                _changeset = changeset;
                _settings = settings;
                ChangesetConverter converter = new ChangesetConverter(changeset, _conversions);
                converter.Execute();
            }
            finally
            {
                // Runs even if a conversion throws, so a later call on this thread never sees the
                // previous changeset or settings.
                _settings = null;
                _changeset = null;
            }
        }
    }
}
