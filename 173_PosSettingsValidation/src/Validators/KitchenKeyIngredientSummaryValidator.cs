/*
 * Checks a kitchen key-ingredient summary against the node settings, but only when its display
 * location is not None. First, each summary entry with a non-zero KeyIngredientId must resolve to
 * a key ingredient through the validation context. Then, among non-deleted entries, no two may
 * share a Column/Row pair and no non-zero ingredient id may appear twice. Each failed check adds
 * an error on the summary object through the base-class helpers.
 */
using System.Linq;
using Pos.Settings.Translation;
using Pos.Settings.Typing;
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators
{
    public class KitchenKeyIngredientSummaryValidator : NodeSettingsValidator
    {
        private KitchenKeyIngredientSummary KitchenKeyIngredientSummary { get { return Target as KitchenKeyIngredientSummary; } }

        public KitchenKeyIngredientSummaryValidator(ValidationContext validationContext)
            : base(validationContext)
        {
        }

        protected override void ValidateCore()
        {
            ValidateKeyIngredientSummaries();
        }

        private void ValidateKeyIngredientSummaries()
        {
            // A summary with display location None skips every check, including the id lookups.
            if (KitchenKeyIngredientSummary.KeyIngredientSummaryDisplayLocation == KeyIngredientSummaryDisplayLocation.None)
                return;

            foreach(var keyIngredientSummary in KitchenKeyIngredientSummary.KeyIngredientSummaries)
            {
                // The lookup runs for every entry, including deleted ones and id 0, but a zero id
                // means no ingredient was chosen and is never reported.
                var keyIngredient = ValidationContext.GetKeyedSettingsObject<KeyIngredient>(i => i.KeyIngredients, keyIngredientSummary.KeyIngredientId);
                if (keyIngredientSummary.KeyIngredientId != default(int)
                    && keyIngredient == null)
                {
                    AddIdNotFoundError(keyIngredientSummary.KeyIngredientId, "KeyIngredientId", DataType.KeyIngredient);
                }
            }

            // Duplicates are found by comparing the distinct count with the total count of
            // non-deleted entries. For example, cells (1,1), (1,1) and (2,1) give 2 distinct
            // against 3 total. Only one error is added, however many cells clash.
            if (KitchenKeyIngredientSummary.KeyIngredientSummaries.Where(i => i.IsDeleted == false).Select(i => new {i.Column, i.Row}).Distinct().Count() !=
                KitchenKeyIngredientSummary.KeyIngredientSummaries.Count(i => !i.IsDeleted))
            {
                var errorMsg = string.Format(ValidationMessages.ValidateDuplicateKitchenKeyIngredientLocations, KitchenKeyIngredientSummary.Name);
                AddSimpleValidationMessage(KitchenKeyIngredientSummary, errorMsg, ValidationMessageSeverity.Error);
            }

            // Zero ids are left out so that several empty cells can coexist. For example, ids 5,
            // 5, 0, 0 give 1 distinct against 2 counted, which adds the duplicate-ingredient
            // error.
            if (KitchenKeyIngredientSummary.KeyIngredientSummaries.Where(i => i.IsDeleted == false && i.KeyIngredientId != default(int)).Select(i => i.KeyIngredientId).Distinct().Count() !=
                KitchenKeyIngredientSummary.KeyIngredientSummaries.Count(i => !i.IsDeleted && i.KeyIngredientId != default(int)))
            {
                var errorMsg = string.Format(ValidationMessages.ValidateDuplicateKitchenKeyIngredients, KitchenKeyIngredientSummary.Name);
                AddSimpleValidationMessage(KitchenKeyIngredientSummary, errorMsg, ValidationMessageSeverity.Error);
            }
        }
    }
}
