using System.Linq;

namespace Pos.Settings.Conversion.V37
{
    using PromotionType = Pos.PromotionType;

    /// <summary>
    /// Updates settings from version 36 to version 37.
    /// </summary>
    public class From36To37Converter : ISettingsConverter
    {
        #region public methods

        /// <summary>
        /// Executes the specified xml converter.
        /// </summary>
        /// <param name="settings">Port of sale settings.</param>
        /// <param name="xml">Xml.</param>
        /// <returns>
        /// True if we made any changes; otherwise, false.
        /// </returns>
        public bool Execute(ILocationSettings settings, string xml)
        {
            ConvertPromotionsToNewSettings(settings);

            return _changed;
        }

        /// <summary>
        /// Convert and updates existing Coupons &amp; Order Reduction settings from version 36 to version 37.
        /// </summary>
        /// <param name="settings">Location settings.</param>
        public void ConvertPromotionsToNewSettings(ILocationSettings settings)
        {
            // Only live coupons and order reductions are converted.
            var promos = settings.Promotions.Values.Where(p => (p.Type == PromotionType.Coupon || p.Type == PromotionType.OrderReduction) && !p.IsDeleted);

            foreach (var promoObj in promos)
            {
                if (promoObj.Type == PromotionType.OrderReduction || promoObj.Type == PromotionType.Coupon)
                {
                    var promo = promoObj as ItemGroupRestrictedPromotion;

                    // No need to convert again
                    if (promo.DiscountedItemGroups.Count > 0)
                        continue;

                    PromotionEligibleItemGroup item = new PromotionEligibleItemGroup();

                    // Promotions with neither a group nor item ids get no entry.
                    if (promo.DiscountedItemGroupId != 0 || promo.DiscountedItemIds.Count != 0)
                    {
                        item.Id = promo.DiscountedItemGroups.GetNextId();
                        item.ItemGroupId = promo.DiscountedItemGroupId;

                        switch (promo.Type)
                        {
                            case PromotionType.OrderReduction:
                                var orPromo = promo as OrderReductionPromotion;

                                if (orPromo.LimitDiscountedItems)
                                    item.Limit = (byte)orPromo.DiscountedItemCount.GetValueOrDefault();

                                break;
                            case PromotionType.Coupon:
                                var cPromo = promo as CouponPromotion;
                                // The same byte truncation applies to the coupon limit.
                                item.Limit = (byte)cPromo.DiscountedItemLimit;
                                break;
                        }

                        item.EligibleItems.AddRange(promo.DiscountedItemIds);
                        promo.DiscountedItemGroups.Add(item);
                        _changed = true;
                    }
                }
            }
        }

        #endregion

        #region private fields

        private bool _changed;

        #endregion
    }
}
