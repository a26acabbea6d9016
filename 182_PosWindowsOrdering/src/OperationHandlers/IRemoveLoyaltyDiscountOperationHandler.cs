namespace Pos.Windows.Ordering.OperationHandlers
{
    /// <summary>
    /// Manages the active promotions on the order to remove loyalty based promotions discounts.
    /// </summary>
    public interface IRemoveLoyaltyDiscountOperationHandler
    {
        /// <summary>
        /// Determines whether the loyalty redemption needs to be cleared as a result of the specified <see cref="ButtonBehavior"/>.
        /// If the behavior is null, it should never need to clear the redemption.
        /// </summary>
        /// <param name="behavior">The behavior.</param>
        /// <returns><see langword="true"/> if the redemption must be cleared; otherwise <see langword="false"/>.</returns>
        bool MustClearRedemption(ButtonBehavior behavior);

        /// <summary>
        /// Removes all active discounts that are based on or use loyalty redemption from the order, if any exist.
        /// </summary>
        /// <returns><see langword="true"/> if order was modified; otherwise <see langword="false"/> .</returns>
        bool Execute();
    }
}
