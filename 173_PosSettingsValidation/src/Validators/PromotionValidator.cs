/*
 * Holds the checks shared by every promotion validator, with T fixing the type that Target is read
 * as. ValidateCore checks each non-deleted qualification for an item group or items that resolve,
 * and for a nonzero quantity amount. It then checks for a zero maximum amount when one is
 * enforced. Last, it checks whether the code or barcode clashes with another non-deleted promotion
 * in NodeSettings.
 */
using System.Linq;
using Pos.Settings.Typing;
using Pos.Settings.Validation.Messages;
using Pos.Settings.Validation;
using Pos.Settings.Validation.Validators;
namespace Pos.Settings.Validation.Validators
{
    public abstract class PromotionValidator<T> : NodeSettingsValidator
        where T : Promotion
    {
        protected T Promotion
        {
            // Null when Target is not a T.
            get { return Target as T; }
        }

                public PromotionValidator(ValidationContext validationContext)
            : base(validationContext)
        {
        }

		
        /// <summary>
        /// Performs all validation specific to the target.
        /// </summary>
        protected override void ValidateCore()
        {

            #region Validate Qualifications

            // Validate each qualification with at least item group or list of items

            foreach (var qualification in Promotion.Qualifications.WhereNotDeleted())
            {
                // A qualification needs a nonzero group id or at least one non-deleted item; one
                // with neither gets a single missing-group message.
                if (qualification.ItemGroupId != 0 || qualification.Items.AnyNotDeleted())
                {
                    #region Validate QualificationItemGroupId

                    if (qualification.ItemGroupId != 0)
                    {
                        var itemGroup = ValidationContext.GetKeyedSettingsObject(i => i.ItemGroups,
                            qualification.ItemGroupId);
                        if (itemGroup == null)
                        {
                            AddIdNotFoundError(qualification.ItemGroupId, "ItemGroupId", DataType.ItemGroup);
                        }
                    }

                    #endregion

                    #region Validate ItemIds

                    foreach (var itemId in qualification.Items.WhereNotDeleted().Select(obj => obj.ItemId))
                        {
                            var item = ValidationContext.GetKeyedSettingsObject(i => i.Items, itemId);

                            if (item == null)
                            {
                                // Added once per unresolved item id, so several missing items give
                                // several errors.
                                AddIdNotFoundError(qualification.Items, "ItemIds", DataType.Item);
                            }
                        }



                    #endregion
                }
                else
                {
                    AddSimpleValidationMessage(ValidationMessages.PromotionQualificationItemGroupMissing);
                }

                #region Validate amounts (!= 0)

                if (qualification.Type == QualificationType.Quantity)
                {
                    // A null amount counts as zero, so a quantity qualification must carry a
                    // nonzero amount; other qualification types are not checked here.
                    if (qualification.Amount.GetValueOrDefault() == 0M)
                    {
                        // The qualification, not the promotion, is passed as the message's first
                        // argument.
                        var message = new SimpleValidationMessage(qualification, 0, ValidationMessages.InvalidPromotionQualificationItemQuantityAmount);
                        AddMessage(message);
                    }
                }

                #endregion
            }

            #endregion

            #region Validate MaximumAmount

            if (Promotion.EnforceMaximumAmount)
            {
                // The constructor gives 0.0, and decimal equality compares by value, so any zero
                // maximum amount matches whatever its scale.
                if (Promotion.MaximumAmount == new decimal(0, 0, 0, false, 1))
                {
                    AddSimpleValidationMessage(ValidationMessages.PromotionNoZeroMaximumAmount);
                }
            }

            #endregion

            #region Validate uniqueness of Code & Barcode

            // The reference comparison skips only this exact instance. One message is added per
            // clashing promotion, so a code shared with two others gives two messages.
            foreach (var otherPromotion in this.ValidationContext.NodeSettings.Promotions.Where(obj => !ReferenceEquals(obj, Promotion)).WhereNotDeleted())
            {
                // An empty or null code is never compared, so any number of promotions may leave
                // it blank.
                if (!string.IsNullOrEmpty(Promotion.Code) && otherPromotion.Code == Promotion.Code)
                {
                    AddSimpleValidationMessage(string.Format(ValidationMessages.PromotionCodeAlreadyInUse,
                            otherPromotion.Code, otherPromotion.Name));
                }

                if (!string.IsNullOrEmpty(Promotion.BarCode) && otherPromotion.BarCode == Promotion.BarCode)
                {
                    AddSimpleValidationMessage(string.Format(ValidationMessages.PromotionBarcodeAlreadyInUse,
                            otherPromotion.BarCode, otherPromotion.Name));
                }
            }

            #endregion
        }
    }
}
