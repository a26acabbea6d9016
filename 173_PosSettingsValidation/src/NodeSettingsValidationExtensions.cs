namespace Pos.Settings.Validation {
    using System;

    /// <summary>
    /// Validation helpers attached to settings objects.
    /// </summary>
    internal static class NodeSettingsValidationExtensions {
        #region Methods

        /// <summary>
        /// Flags indicating whether an item group contains a prepaid item.
        /// </summary>
        /// <param name="itemGroup">The <see cref="ItemGroup"/> being tested.</param>
        /// <param name="context">The <see cref="IValidationContext"/> related to the node being tested.</param>
        /// <returns>Flag indicating whether the specified item group contains a prepaid item.</returns>
        public static Boolean ContainsPrepaidItem(this ItemGroup itemGroup, IValidationContext context) {
            // Deleted group entries are ignored, and entries whose item cannot be found (missing
            // or deleted) are skipped rather than reported.
            foreach (ItemGroupItem itemGroupItem in itemGroup.Items.WhereNotDeleted()) {
                Item item = context.GetKeyedSettingsObject<Item>(i => i.Items, itemGroupItem.ItemId);

                if (item != null && item.Type == ItemType.Prepaid) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Whether the promotion is applied to orders by itself; coupons and other kinds never are.
        /// </summary>
        public static Boolean IsAutomaticallyApplied(this Promotion promotion) {
            switch (promotion) {
                case BogoPromotion bogo: return bogo.AutomaticallyApply;
                case ComboPromotion combo: return combo.AutomaticallyApply;
                case GiftCardPromotion giftCard: return giftCard.AutomaticallyApply;
                case OrderReductionPromotion orderReduction: return orderReduction.AutomaticallyApply;
            }

            return false;
        }

        #endregion
    }
}
