using System;
using System.Collections.Generic;

using Pos.Settings.Changes.Conversion.V24;

namespace Pos.Settings.Changes.Conversion.V24
{
    using Options = Pos.Options;

    /// <summary>
    /// Represents a converter for <see cref="Changeset"/> from <see cref="OrderingOptions.VersionNumber"/> 23 to 24. This is performed
    /// by analyzing the xml elements and making the appropriate changes.
    /// </summary>
    public class From23To24Converter : IChangesetConverter
    {
        [ThreadStatic]
        private static ILocationSettings _settings;
        /// <summary>
        /// Shared across threads and never cleared, unlike the thread-static settings field.
        /// </summary>
        private static Changeset _changeset;
        /// <summary>
        /// Both conversions read the changeset through the lambda at execution time.
        /// </summary>
        private static readonly List<ChangesetConversion> _conversions = new List<ChangesetConversion>
        {
            new AutoNumberingConversion("$/Options/Ordering/AutoNumbering", () => _settings, () => _changeset),
            new ClearPettyAccountCashSkimConversion("$/PettyAccounts", () => _settings, () => _changeset),
        };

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
                // Only the settings are cleared; the changeset reference is kept.
                _settings = null;
            }
        }
    }
}
