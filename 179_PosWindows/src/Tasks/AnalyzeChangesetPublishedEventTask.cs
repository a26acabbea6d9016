/*
 * Decides how the app reacts to a published settings changeset. By default it restarts. A
 * changeset that only adds or edits employees avoids the restart, and it also asks for the current
 * employee to be logged out when that employee's record was edited. Execute must run before either
 * flag is read.
 */
using System.Collections.Generic;
using System.Linq;
using Pos.Settings.Changes;
using Pos.State;
using Pos.Utilities;

namespace Pos.Windows.Tasks
{
    public sealed class AnalyzeChangesetPublishedEventTask
    {
        private readonly Changeset _changeset;
        private readonly IState _state;

        public AnalyzeChangesetPublishedEventTask(Changeset changeset, IState state)
        {
            _changeset = changeset.ArgumentNotNull("changeset");
            _state = state.ArgumentNotNull("state");
            ShouldRestartApplication = true;
        }

        public bool ShouldLogoutCurrentEmployee { get; private set; }
        public bool ShouldRestartApplication { get; private set; }

        private bool ChangesetOnlyContainsEmployees()
        {
            // An empty changeset also passes this check, because Any finds nothing; Execute then
            // clears the restart flag and returns with no logout.
            if (_changeset.Items.Any(i => !(i is TargetItem) || ((TargetItem) i).Name != "Employees"))
            {
                return false;
            }
            return true;
        }

        public void Execute()
        {
            if (!ChangesetOnlyContainsEmployees())
            {
                return;
            }
            var items = _changeset.Items.Cast<TargetItem>().SelectMany(i => i.Children).ToArray();
            // A deletion, or any other kind of change under Employees, keeps the restart.
            if (items.Any(i => !(i is NewItem) && !(i is EditItem)))
            {
                return;
            }
            ShouldRestartApplication = false;
            var editItems = items.OfType<EditItem>().ToArray();
            if (editItems.Length == 0)
            {
                return;
            }
            if (GetIds(editItems).Contains(_state.CurrentEmployeeId))
            {
                ShouldLogoutCurrentEmployee = true;
            }
        }

        private HashSet<int> GetIds(EditItem[] editItems)
        {
            var ids = new HashSet<int>();
            foreach (var item in editItems)
            {
                // Single throws if an edit item has no Id property or more than one, and int.Parse
                // throws if the value is not numeric.
                var idProperty = item.Properties.Single(i => i.Name == "Id");
                var id = int.Parse(idProperty.Value);
                ids.Add(id);
            }
            return ids;
        }
    }
}
