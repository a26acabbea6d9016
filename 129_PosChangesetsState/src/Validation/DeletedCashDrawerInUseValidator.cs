/*
 * Before a changeset is applied, refuses to delete cash drawers that an open till still uses.
 * GetCashDeletedDrawerItems gathers the delete items under a CashDrawers target, and both
 * ShouldValidate and Validate call it. Each deleted Id is checked against the current tills, and
 * the drawer is named from the current settings.
 */
using System.Collections.Generic;
using System.Linq;
using Pos.Changesets.State.Resources;
using Pos.Clients;
using Pos.Settings;
using Pos.Settings.Changes;
using Pos.State;

namespace Pos.Changesets.State.Validation
{
  public class DeletedCashDrawerInUseValidator : IChangesetPreapplyStateValidator
  {
    private const string Id = "Id";
    private const string CashDrawers = "CashDrawers";

    public IEnumerable<DeleteItem> GetCashDeletedDrawerItems(Changeset changeset)
    {
      // A CashDrawers target qualifies if any of its delete children has an Id. All of its delete
      // children are then returned, including ones without an Id, which Validate skips.
      return changeset.Items
        .Where(ti => ti is TargetItem &&
                     ((TargetItem)ti).Name.Equals(CashDrawers, System.StringComparison.OrdinalIgnoreCase) &&
                     ((TargetItem)ti).Children.OfType<DeleteItem>()
                       .Any(ei => ei.Properties.Any(p => p.Name.Equals(Id, System.StringComparison.OrdinalIgnoreCase))))
        .SelectMany(ti => ((TargetItem)ti).Children.OfType<DeleteItem>());
    }

    public bool ShouldValidate(Changeset changeset)
    {
      return GetCashDeletedDrawerItems(changeset).Any();
    }

    public ChangesetApplyStateValidatorResult Validate(Changeset changeset, IState state, ILocationSettings settings)
    {
      var result = new ChangesetApplyStateValidatorResult();
      foreach (var deletedCashDrawer in GetCashDeletedDrawerItems(changeset))
      {
        var id = deletedCashDrawer.Properties.SingleOrDefault(x => x.Name.Equals(Id, System.StringComparison.OrdinalIgnoreCase));
        if (id != null)
        {
          var cashDrawerId = int.Parse(id.Value);
          // All is true only when every till uses another drawer or is checked out, so its
          // negation finds an open till on this drawer. For example, drawer 5 on a till that is
          // not checked out adds an error.
          if (state.Tills != null && !state.Tills.Values.All(x => x.CashDrawerId != cashDrawerId || x.CheckedOut)) // Deleted C.D. is in use if a till that is not checked out uses it
          {
            // No error is added when the drawer is missing from the settings, even if a till uses
            // it.
            if (settings.CashDrawers != null && settings.CashDrawers.TryGetValue(cashDrawerId, out var cashDrawer))
            {
              var errorMessage = string.Format(ErrorMessages.CashDrawerIsCurrentlyAssigned, cashDrawer.Name);
              result.ValidationErrors.Add(errorMessage);
            }
          }
        }
      }
      return result;
    }
  }
}
