/*
 * Validates the discounted items and item groups of an item-group-restricted promotion and reports
 * ids that do not resolve in the validation context. ValidateCore runs the base promotion checks
 * first. It then checks the legacy single group id and item list when either is set, and then the
 * per-group list. When there are no groups, it reports an error only if the constructor flag
 * requires a discount group. Both helpers look up each id through GetKeyedSettingsObject and
 * report misses with AddIdNotFoundError.
 */
using System;
using System.Linq;
using Pos.Settings.Translation;
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators
{
    public abstract class ItemGroupRestrictedPromotionValidator<T> : PromotionValidator<T>
        where T : ItemGroupRestrictedPromotion
    {
        /// <summary>
        /// Set once by the constructor; decides whether an empty DiscountedItemGroups list is an
        /// error.
        /// </summary>
        private readonly bool _mustHaveDiscountItemGroup;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:Pos.Settings.Validation.Validators.ItemGroupRestrictedPromotionValidator`1" /> class.
		/// </summary>
		/// <param name="validationContext">The validation context.</param>
		/// <param name="mustHaveDiscountItemGroup">if set to <c>true</c> [must have discount item group].</param>
        public ItemGroupRestrictedPromotionValidator(ValidationContext validationContext, bool mustHaveDiscountItemGroup) : 
            base(validationContext)
        {
            _mustHaveDiscountItemGroup = mustHaveDiscountItemGroup;
        }

        protected override void ValidateCore()
        {
            base.ValidateCore();

#pragma warning disable 618
			// The legacy fields are checked independently of the newer group list, so a promotion
			// carrying both gets both sets of checks.
			if (Promotion.DiscountedItemGroupId != 0 || Promotion.DiscountedItemIds.AnyNotDeleted())
			{
				ValidateObsoleteDiscountRequirements();
			}
#pragma warning restore 618

            if (Promotion.DiscountedItemGroups.Any())
            {
                ValidateDiscountRequirements();
                // Any() counts deleted groups too, so a list holding only deleted groups still
                // returns here and skips the missing-group error.
                return;
            }

            if (_mustHaveDiscountItemGroup)
            {
                AddSimpleValidationMessage(ValidationMessages.PromotionDiscountGroupMissing, ValidationMessageSeverity.Error);
            }
        }

        private void ValidateDiscountRequirements()
        {
            foreach (var ag in Promotion.DiscountedItemGroups.WhereNotDeleted())
            {
                // Each group needs either a nonzero ItemGroupId or at least one non-deleted
                // eligible item. The first group lacking both adds one error and ends the whole
                // method, so later groups go unchecked.
                if (ag.ItemGroupId == 0 && !ag.EligibleItems.AnyNotDeleted())
                {
                    AddSimpleValidationMessage(ValidationMessages.PromotionItemGroupMissing, ValidationMessageSeverity.Error);
                    return;
                }

                if (ag.ItemGroupId != 0)
                {
                    if (ValidationContext.GetKeyedSettingsObject(i => i.ItemGroups, ag.ItemGroupId) == null)
                    {
                        AddIdNotFoundError(ag.ItemGroupId, "ItemGroupId", Typing.DataType.ItemGroup);
                    }
                }

                // Each unresolved item id adds one error, reported against the whole EligibleItems
                // collection rather than the single id.
                foreach (var item in ag.EligibleItems.WhereNotDeleted().Select(obj => obj.ItemId))
                {
                    if (ValidationContext.GetKeyedSettingsObject(i => i.Items, item) == null)
                    {
                        AddIdNotFoundError(ag.EligibleItems, "ItemIds", Typing.DataType.Item);
                    }
                }
            }
        }

		[Obsolete]
        private void ValidateObsoleteDiscountRequirements()
        {
			if (Promotion.DiscountedItemGroupId != 0)
			{
				if (ValidationContext.GetKeyedSettingsObject(i => i.ItemGroups, Promotion.DiscountedItemGroupId) == null)
				{
					AddIdNotFoundError(Promotion.DiscountedItemGroupId, "DiscountedItemGroupId", Typing.DataType.ItemGroup);
				}
			}

            foreach (var item in Promotion.DiscountedItemIds.WhereNotDeleted().Select(obj => obj.ItemId))
            {
                if (ValidationContext.GetKeyedSettingsObject(i => i.Items, item) == null)
                {
                    AddIdNotFoundError(Promotion.DiscountedItemIds, "DiscountedItemIds", Typing.DataType.Item);
                }
            }
        }
    }
}
