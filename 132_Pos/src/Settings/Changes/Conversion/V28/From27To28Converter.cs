using System;
using System.Collections.Generic;

using Pos.Settings.Changes.Conversion.V28;

namespace Pos.Settings.Changes.Conversion.V28
{
    using Options = Pos.Options;

    /// <summary>
    /// Represents a converter for <see cref="Changeset"/> from <see cref="OrderingOptions.VersionNumber"/> 27 to 28. This is performed
    /// by analyzing the xml elements and making the appropriate changes.
    /// </summary>
    public class From27To28Converter : IChangesetConverter
    {
        [ThreadStatic]
        private static ILocationSettings _settings;
        /// <summary>
        /// Not thread-static, unlike the settings field, and never cleared, so it holds the last
        /// changeset after the run.
        /// </summary>
        private static Changeset _changeset;
        private static readonly List<ChangesetConversion> _conversions = new List<ChangesetConversion>
        {
            new PrinterSettingsConversion("$/Options/Printing/Chit", () => _settings, () => _changeset)
        };

        public void Execute(Changeset changeset, ILocationSettings settings)
        {
            try
            {
                // The changeset is exposed so that the printer conversion can read the top-level
                // Printers target.
                _changeset = changeset;
                _settings = settings;
                var converter = new ChangesetConverter(changeset, _conversions);
                converter.Execute();
            }
            finally
            {
                // Only the settings are reset here; the changeset stays referenced.
                _settings = null;
            }
        }
    }
}
