using System;
using System.Collections.Generic;

using Pos.Settings.Changes.Conversion.V23;

namespace Pos.Settings.Changes.Conversion.V23
{

    /// <summary>
    /// Represents a converter for <see cref="Changeset"/> from <see cref="OrderingOptions.VersionNumber"/> 22 to 23. This is performed
    /// by analyzing the xml elements and making the appropriate changes.
    /// </summary>
    public class From22To23Converter : IChangesetConverter
    {
        [ThreadStatic]
        private static ILocationSettings _settings;
        /// <summary>
        /// Thread-static and never reset, so it holds the thread's last changeset after a run.
        /// </summary>
        [ThreadStatic]
        private static Changeset _changeset;
        private static readonly List<ChangesetConversion> _conversions = new List<ChangesetConversion>
        {
            new KitchenOptionsConversion("$/Options/Kitchen", () => _settings, () => _changeset)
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
                // Settings are reset in finally; the changeset is not.
                _settings = null;
            }
        }
    }
}
