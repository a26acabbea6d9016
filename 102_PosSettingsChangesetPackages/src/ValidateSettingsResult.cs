/*
 * Outcome of settings validation: the resulting location settings and state on success, or the
 * error. Items starts empty.
 */
using Pos.Settings.Changes;
using Pos.State;

namespace Pos.Settings.ChangesetPackages
{
    public class ValidateSettingsResult
    {
        public ILocationSettings LocationSettings { get; set; }
        public Pos.Settings.Changes.Items Items { get; } = new Pos.Settings.Changes.Items();
        public ChangesetLocationError Error { get; set; }
        public DataSet State { get; set; }
    }
}
