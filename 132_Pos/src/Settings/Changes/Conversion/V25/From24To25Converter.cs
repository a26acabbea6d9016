using System;
using System.Collections.Generic;

namespace Pos.Settings.Changes.Conversion.V25
{
    using Options = Pos.Options;

    /// <summary>
    /// Upgrades settings from version 24 to 25 by running each listed conversion on the changeset.
    /// </summary>
    public class From24To25Converter : IChangesetConverter
    {
        /// <summary>
        /// All conversions within this list will be executed on the changeset.
        /// </summary>
        private static readonly List<ChangesetConversion> _conversions = new List<ChangesetConversion>
        {
            new GLExportConversion("$/Options/Accounting"),
        };

        /// <summary>
        /// ThreadStatic applies only to _settings; _changeset is shared across threads and is not
        /// cleared in the finally block.
        /// </summary>
        [ThreadStatic]
        private static ILocationSettings _settings;
        private static Changeset _changeset;

        public void Execute(Changeset changeset, ILocationSettings settings)
        {
            try
            {
                _changeset = changeset;
                _settings = settings;

                // The conversion list is static, so the same GLExportConversion instance and its
                // Random are shared across every run.
                var converter = new ChangesetConverter(changeset, _conversions);
                converter.Execute();
            }
            finally
            {
                _settings = null;
            }
        }
    }
}
