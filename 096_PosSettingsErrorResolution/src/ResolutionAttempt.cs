/*
 * Groups the actions of one candidate fix and records whether the settings must be revalidated
 * afterwards to confirm that the fix worked. Actions run in list order.
 */
using System.Collections.Generic;
using System.Linq;

using Pos.Settings.ErrorResolution.ResolutionActions;

namespace Pos.Settings.ErrorResolution
{
    internal class ResolutionAttempt
    {
        private readonly List<ResolutionAction> _actions;
        private readonly bool _requiresRevalidation;

        internal List<ResolutionAction> Actions
        {
            get { return _actions; }
        }

        internal bool RequiresRevalidation
        {
            get { return _requiresRevalidation; }
        }

        internal ResolutionAttempt(List<ResolutionAction> actions, bool requiresRevalidation)
        {
            _actions = actions;
            _requiresRevalidation = requiresRevalidation;
        }

        internal void ExecuteActions()
        {
            foreach (var action in _actions)
            {
                action.Execute();
            }
        }

        internal void RevertActions()
        {
            // Reverting in reverse order undoes later actions before earlier ones they may build
            // on; for actions A, B, C the order is C, B, A.
            foreach (var action in _actions.AsEnumerable().Reverse())
            {
                action.Revert();
            }
        }
    }
}
