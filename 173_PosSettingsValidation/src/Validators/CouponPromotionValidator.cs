/*
 * Coupon promotions get only the item-group-restricted promotion checks, with the base constructed
 * with the flag set to true. ValidateCore adds nothing beyond forwarding to the base.
 */
using Pos.Settings.Validation.Messages;
using Pos.Utilities;

namespace Pos.Settings.Validation.Validators
{
    public class CouponPromotionValidator : ItemGroupRestrictedPromotionValidator<CouponPromotion>
    {
        #region Constructors, Properties, Indexers, Public Methods and Operators

        public CouponPromotionValidator(ValidationContext validationContext)
            : base(validationContext, true)
        { }

        #endregion Constructors, Properties, Indexers, Public Methods and Operators

        #region Protected Members

        protected override void ValidateCore()
        {
            base.ValidateCore();
        }

        #endregion Protected Members
    }
}
