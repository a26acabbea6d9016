/*
 * Runs the 2.1-to-2.2 changeset conversions. It stores the changeset and settings in per-thread
 * statics, builds a ChangesetConverter over the static conversion list, and executes it. The
 * listed conversions read the statics through lambdas, so each sees the values for the thread
 * currently inside Execute.
 */
namespace Pos.Settings.Changes.Conversion.V22
{

    using Pos.Settings.Changes.Conversion.V21;
    using System.Collections.Generic;

    public class From21To22Converter : IChangesetConverter
    {
        /// <summary>
        /// _settings and _changeset are both per thread and are cleared after each run.
        /// </summary>
        [System.ThreadStatic]
        private static ILocationSettings _settings;
        [System.ThreadStatic]
        private static Changeset _changeset;

        /// <summary>
        /// Execute each of the conversions against the changeset.
        /// </summary>
        public void Execute(Changeset changeset, ILocationSettings settings)
        {
            try
            {
                _changeset = changeset;
                _settings = settings;

                var converter = new ChangesetConverter(changeset, _conversions);
                converter.Execute();
            }
            finally
            {
                // Both values are cleared in finally, so even a throwing conversion leaves neither
                // behind. Each listed conversion invoked afterwards on this thread sees null and
                // returns early.
                _settings = null;
                _changeset = null;
            }
        }

        /// <summary>
        /// Several of these classes live in the V21 namespace but run as part of this step. Their
        /// lambdas read the statics at call time.
        /// </summary>
        private static readonly List<ChangesetConversion> _conversions = new List<ChangesetConversion>()
        {
            new LaborGroupJobNamesConversion("$/LaborGroups", () => _settings, () => _changeset),
            new AddPermissionNameToButtonConversion("$/Panels", () => _settings, () => _changeset),
            new OrderConfirmationDisplayConversion("$/Options/System", () => _settings),
            new TaxesOrderTotalTypeConversion("$/Taxes", () => _changeset),
            new ItemSkusIdConversion("$/Items/Skus", () => _settings, () => _changeset),
        };
    }
}
