using Pos.State;
using Pos.State.Exceptions;
using Pos.Settings;

namespace Pos.State
{
    /// <summary>
    /// Extension methods for State objects.
    /// </summary>
    public static class DataSetExtensions
    {
        /// <summary>
        /// Decrements the quantity sold.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <param name="itemId">The item identifier.</param>
        /// <exception cref="InvalidItemException"></exception>
        public static void DecrementItemQuantitySold(this IState state, int itemId)
        {
            // Throws rather than returning silently, so a sale against an unknown item id never
            // goes unnoticed.
            var itemState = state.GetItemState(itemId);

            if (itemState == null)
            {
                throw new InvalidItemException(itemId);
            }

            // No floor at zero: repeated decrements can drive QuantitySold negative, which raises
            // QuantityRemaining above QuantityAvailable.
            itemState.QuantitySold--;
        }

        /// <summary>
        /// Determines whether the tender allows for change given.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <param name="tenderId">The tender identifier.</param>
        /// <returns>True if allowed.</returns>
        public static bool DoesTenderAllowChange(this ILocationSettings settings, int tenderId)
        {
            var tender = settings.Tenders.GetById(tenderId);

            // An unknown tender id yields false, so change is only given for a tender that exists
            // and allows it.
            return tender != null && tender.AllowChange;
        }

        /// <summary>
        /// Increments the quantity sold.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <param name="itemId">The item identifier.</param>
        /// <exception cref="InvalidItemException"></exception>
        public static void IncrementItemQuantitySold(this IState state, int itemId)
        {
            var itemState = state.GetItemState(itemId);

            if (itemState == null)
            {
                throw new InvalidItemException(itemId);
            }

            // Unchecked arithmetic; QuantityRemaining drops by one unless stock is unlimited
            // (QuantityAvailable of -1).
            itemState.QuantitySold++;
        }
    }
}
