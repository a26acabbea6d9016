/*
 * Checks online ordering destinations when a menu is assigned, and checks the sort positions of
 * modifier codes in every case.
 */
using System.Linq;
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators
{
    internal class OnlineOrderingOptionsValidator : NodeSettingsValidator
    {
        private OnlineOrderingOptions OnlineOrderingOptions
        {
            get { return Target as OnlineOrderingOptions; }
        }

        public OnlineOrderingOptionsValidator(ValidationContext validationContext)
            : base(validationContext)
        {
        }

        protected override void ValidateCore()
        {
            if (OnlineOrderingOptions.MenuId.HasValue)
            {
                // The first non-deleted destination flagged IsDefault is taken as the default, and
                // any later default flags are ignored.
                var defaultOnlineDestination = OnlineOrderingOptions.Destinations.WhereNotDeleted().FirstOrDefault(i => i.IsDefault);

                var allActiveDestinationIds = ValidationContext.NodeSettings.Destinations.WhereNotDeleted()
                    .Where((i => i.IsActive))
                    .Select(i => i.Id);

                // Intersect keeps only the online-ordering destination ids that belong to active,
                // non-deleted destinations in the node settings. For example, online ids {5
                // (default), 7} with active ids {7} give {7}, so default 5 fails the check below.
                var onlineOrderingDestinationIds = OnlineOrderingOptions.Destinations.WhereNotDeleted().Select(i => i.DestinationId)
                    .Intersect(allActiveDestinationIds).ToList();

                //make sure default destination always active destionation
                if (defaultOnlineDestination != null && onlineOrderingDestinationIds.All(i => i != defaultOnlineDestination.DestinationId))
                {
                    AddSimpleValidationMessage(ValidationMessages.DefaultOnlineOrderingDestinationNotActive, ValidationMessageSeverity.Error);
                }
                //make sure there is at least one active online destination
                else if (defaultOnlineDestination == null && onlineOrderingDestinationIds.Count == 0)
                {
                    AddSimpleValidationMessage(ValidationMessages.OnlineOrderingDestinationRequired, ValidationMessageSeverity.Error);
                }
            }

            // Runs whether or not MenuId is set, comparing the modifier codes by Position.
            ValidateSortPositions(OnlineOrderingOptions.ModifierCodes, (i => i.Position));
        }
    }
}
