using System.Collections.Generic;
using System.Linq;
using Pos.Settings.Changes;

namespace Pos.Settings.Changesets
{
    public static class ChangesetAnalyzer
    {
        /// <summary>
        ///     Returns the name of all changed settings for a specific <para>Changeset</para>
        /// </summary>
        public static List<string> GetChangedSettingsTypes(Changeset changeset)
        {
            // Only target items name a settings type, so a setting touched in several places is
            // listed once, in first-seen order.
            return changeset.Items.OfType<TargetItem>().Select(i => i.Name).Distinct().ToList();
        }
    }
}
