using Pos.Changesets.State.Resources;
using Pos.Settings.Changes;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Changesets.State.Validation
{
  /// <summary>
  /// Rejects moving a cash drawer to another terminal while a till on it is not checked out.
  /// </summary>
  public class CashDrawerPublicTillValidator : IChangesetApplyStateValidator
  {
    private const string CashDrawers = "CashDrawers";
    private const string Id = "Id";
    private const string TerminalId = "TerminalId";

    /// <summary>
    /// A CashDrawers target qualifies only if some edit carries TerminalId, but every edit under it
    /// is returned.
    /// </summary>
    private IEnumerable<EditItem> GetCashDrawerEditItems(Changeset changeset)
    {
      return changeset.Items
        .Where(ti => ti is TargetItem &&
             ((TargetItem)ti).Name.Equals(CashDrawers, System.StringComparison.OrdinalIgnoreCase) &&
             ((TargetItem)ti).Children.OfType<EditItem>()
               .Any(ei => ei.Properties.Any(p => p.Name.Equals(TerminalId, System.StringComparison.OrdinalIgnoreCase))))
        .SelectMany(ti => ((TargetItem)ti).Children.OfType<EditItem>());
    }

    public bool ShouldValidate(Changeset changeset)
    {
      return GetCashDrawerEditItems(changeset).Any();
    }

    public ChangesetApplyStateValidatorResult Validate(ChangesetApplyStateValidatorArgs args)
    {
      var result = new ChangesetApplyStateValidatorResult();
      foreach (var cashDrawerEditItem in GetCashDrawerEditItems(args.Changeset))
      {
        var id = cashDrawerEditItem.Properties.SingleOrDefault(x => x.Name.Equals(Id, System.StringComparison.OrdinalIgnoreCase));
        if (id != null)
        {
          // int.Parse throws on a non-numeric Id or TerminalId.
          var cashDrawerId = int.Parse(id.Value);
          // Drawers new in this changeset have no previous terminal and are never checked.
          if (args.SettingsBeforeApply.CashDrawers.TryGetValue(cashDrawerId, out var oldCashDrawer))
          {
            var terminalId = cashDrawerEditItem.Properties.SingleOrDefault(x => x.Name.Equals(TerminalId, System.StringComparison.OrdinalIgnoreCase));
            if (terminalId != null)
            {
              var newTerminalId = int.Parse(terminalId.Value);
              // All must hold: the terminal really changed after apply (e.g. 3 to 5, not 3 to 3),
              // the edit targets a different terminal than before, and an open till uses the
              // drawer.
              if (args.SettingsAfterApply.CashDrawers.TryGetValue(cashDrawerId, out var updatedCashDrawer) &&
                updatedCashDrawer.TerminalId != oldCashDrawer.TerminalId && // if this C.D. was already assigned to another terminal, allow the user to save.
                oldCashDrawer.TerminalId != newTerminalId && // if the user is only updating the C.D. Name, allow the user to save.
                args.StateAfterApply.Tills.Values.Any(x => x.CashDrawerId == cashDrawerId && !x.CheckedOut)) // if the C.D. is assigned to a till that is checked out,
                                                                                                            // allow the user to save because an admin is deleting the terminal or updating the C.D. terminal id.
              {
                // A terminal missing from the old settings yields an empty name rather than
                // failing.
                args.SettingsBeforeApply.Terminals.TryGetValue(newTerminalId, out var terminal);
                var terminalName = terminal?.Name ?? string.Empty;

                // Passes the drawer name and terminal name; the message format uses only {0}, so
                // the drawer name is what appears.
                var errorMessage = string.Format(ErrorMessages.CashDrawerCantBeAssignedToAnotherTerminal, updatedCashDrawer.Name, terminalName);
                result.ValidationErrors.Add(errorMessage);
              }
            }
          }
        }
      }

      return result;
    }
  }
}
