/*
 * Runs the 2.0-to-2.1 changeset conversions. Execute stores the changeset and settings in
 * per-thread statics, builds a ChangesetConverter over the shared static conversion list, and runs
 * it. The listed conversions read those statics through lambdas, so they see the values for
 * whichever thread is currently inside Execute.
 */
namespace Pos.Settings.Changes.Conversion.V21
{

    using System.Collections.Generic;

    using Pos.Settings.Changes.Conversion.V21;

    public class From20To21Converter : IChangesetConverter
    {
        /// <summary>
        /// Both _settings and _changeset are per thread; _changeset keeps the thread's last
        /// changeset after Execute.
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

                // Every instance and thread shares one conversion list; only the statics the
                // lambdas read differ per thread.
                var converter = new ChangesetConverter(changeset, _conversions);
                converter.Execute();
            }
            finally
            {
                // Settings are cleared in finally, so even a run that throws leaves no settings
                // behind on the thread.
                _settings = null;
            }
        }

        /// <summary>
        /// Each entry pairs a path with lambdas that read the statics at call time rather than
        /// capturing values. This is why a single static list can serve every call.
        /// </summary>
        private static readonly List<ChangesetConversion> _conversions = new List<ChangesetConversion>()
        {
            new ExternalTendersConversion("$/Options/Payment/ExternalPayment", () => _settings),
            new CanOpenAnyOrderPropertyConversion("$/Jobs", () => _settings),
            new TipAndSignatureDialogPlacementConversion("$/Options/Payment/TipAndSignature", () => _settings, () => _changeset)
        };
    }
}
