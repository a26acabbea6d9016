/*
 * Extends the shared promotion checks with checks on what a promotion discounts. ValidateCore
 * first runs every PromotionValidator check. It then confirms that a nonzero DiscountedItemGroupId
 * and every non-deleted discounted item id resolve through ValidationContext. A promotion with
 * neither a group nor any live discounted item is reported only when the subclass passed true for
 * mustHaveDiscountItemOrItemGroup.
 */
using System.Linq;
using Pos.Settings.Typing;
using Pos.Settings.Validation;
using Pos.Settings.Validation.Validators;
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators
{
    public abstract class ItemRestrictedPromotionValidator<T> : PromotionValidator<T>
        where T : ItemRestrictedPromotion
    {

        /// <summary>
        /// Set once by the constructor; decides whether an empty discount target is an error or is
        /// accepted.
        /// </summary>
        protected readonly bool _mustHaveDiscountItemorItemGroup;

        public ItemRestrictedPromotionValidator(ValidationContext validationContext, bool mustHaveDiscountItemOrItemGroup )
            : base(validationContext)
        {
            this._mustHaveDiscountItemorItemGroup = mustHaveDiscountItemOrItemGroup;
        }

        /// <summary>
        /// Performs all validation specific to the target.
        /// </summary>
        protected override void ValidateCore()
        {
            // Runs the qualification, maximum-amount and code uniqueness checks before the
            // discount checks, so their messages come first.
            base.ValidateCore();

            if (Promotion.DiscountedItemGroupId!= 0 || Promotion.DiscountedItemIds.AnyNotDeleted() )
            {
                #region Validate DiscountedItemGroupId

                if (Promotion.DiscountedItemGroupId != 0)
                {
                    var itemGroup = ValidationContext.GetKeyedSettingsObject(i => i.ItemGroups, Promotion.DiscountedItemGroupId);
                    if (itemGroup == null)
                    {
                        AddIdNotFoundError(Promotion.DiscountedItemGroupId, "DiscountedItemGroupId", DataType.ItemGroup);
                    }
                }

                #endregion

                #region ItemIds

                // Deleted entries are skipped, and each unresolved id adds its own not-found
                // error, so two missing items give two errors.
                foreach (var itemId in Promotion.DiscountedItemIds.WhereNotDeleted().Select(obj => obj.ItemId))
                {
                    var item = ValidationContext.GetKeyedSettingsObject(i => i.Items, itemId);

                    if (item == null)
                    {
                        AddIdNotFoundError(Promotion.DiscountedItemIds, "DiscountedItemIds", DataType.Item);
                    }
                }

                #endregion

            }
            else if(_mustHaveDiscountItemorItemGroup)
            {
                AddSimpleValidationMessage(ValidationMessages.PromotionDiscountItemOrGroupMissing);
            }

        }

    }
}
