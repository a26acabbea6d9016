/*
 * Decides whether a button action on an open order must clear its loyalty redemptions, and carries
 * out the clearing through the loyalty service. MustClearRedemption performs the check and Execute
 * performs the action. MustClearRedemption returns false when the order or the loyalty service is
 * null, and Execute returns false when the service is null.
 */
using System.Linq;
using Pos.Common;
using Pos.Loyalty.Core;
using Pos.Settings;
using Pos.State;
using Pos.Utilities;
using Pos.Windows.Common;

namespace Pos.Windows.Ordering.OperationHandlers
{
    public class RemoveLoyaltyDiscountOperationHandler : IRemoveLoyaltyDiscountOperationHandler
    {
        private readonly ILoyaltyService _loyaltyService;
        private readonly ILocationSettings _locationSettings;
        private readonly Pos.State.Order _order;

        public RemoveLoyaltyDiscountOperationHandler(ILocationSettings settings, ILoyaltyService loyaltyService, Pos.State.Order order)
        {
            _loyaltyService = loyaltyService;
            _locationSettings = settings.ArgumentNotNull(nameof(settings));
            _order = order;
        }

        /// <summary>
        /// Returns false for a closed order, when the service does not modify redemptions on order
        /// changes, or when no discount qualifies. The listed behaviors return true. ItemSurcharge
        /// returns true only if some surcharge on the order is valid for the order's destination,
        /// and every other behavior returns false.
        /// </summary>
        public bool MustClearRedemption(ButtonBehavior behavior)
        {
            if (_order == null
                || _loyaltyService == null
                || _loyaltyService.ModifyRedemptionsWhenOrderModified == false
                || _order.Closed) return false;

            // A discount qualifies if its source is LoyaltyAward or DoubleLoyalty, or if the
            // helper below returns true. The helper's result does not depend on the discount being
            // tested.
            if (_order.Discounts == null || _order.Discounts.Count < 1 || !_order.Discounts.Any(
                d => d.Source == Pos.State.Ordering.DiscountSource.LoyaltyAward || d.Source == Pos.State.Ordering.DiscountSource.DoubleLoyalty || IsAllowLaterDiscountsEnabledForAnyAvailableDiscounts()))
            {
                return false;
            }

            switch (behavior)
            {
                case ButtonBehavior.AddItem:
                case ButtonBehavior.ItemDiscount:
                case ButtonBehavior.OrderDiscount:
                case ButtonBehavior.RenameMenuItem:
                case ButtonBehavior.DimensionSelected:
                case ButtonBehavior.ModifierDimensionSelected:
                case ButtonBehavior.PriceLevel:
                case ButtonBehavior.KeypadPoundKeyPressed:
                case ButtonBehavior.TransferItem:
                case ButtonBehavior.TransferSeat:
                case ButtonBehavior.TransactionFunction:
                case ButtonBehavior.ModifierQualifier:
                case ButtonBehavior.QuantityChange:
                case ButtonBehavior.Weigh:
                case ButtonBehavior.VoidOrderDiscount:
                case ButtonBehavior.VoidItemDiscount:
                case ButtonBehavior.ResetOrderToDefault:
                case ButtonBehavior.DeleteItem:
                case ButtonBehavior.SelectModifier:
                case ButtonBehavior.DefineModifier:
                case ButtonBehavior.AppliedOrderSurcharge:
                case ButtonBehavior.AppliedItemSurcharge:
                case ButtonBehavior.SelectItem:
                    return true;
                case ButtonBehavior.ItemSurcharge:
                    return _order.Surcharges.Any(surcharge => _locationSettings.Surcharges.GetById(surcharge.SurchargeId).IsDestinationValid(_order.DestinationId));
            }

            return false;
        }

        /// <summary>
        /// Asks the loyalty service to modify the order. A null service gives false, and a
        /// LoyaltyException is shown to the user and reported as false.
        /// </summary>
        public bool Execute()
        {
            try
            {
                return _loyaltyService?.ModifyOrder(_order) ?? false;
            }
            catch (LoyaltyException ex)
            {
                PosClientMessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns false as soon as any discount on the order has AllowLaterDiscounts set in the
        /// location settings, and true otherwise, including when the discount list is empty.
        /// </summary>
        private bool IsAllowLaterDiscountsEnabledForAnyAvailableDiscounts()
        {
            foreach (var discount in _order.Discounts)
            {
                if (_locationSettings.Discounts[discount.DiscountId].AllowLaterDiscounts)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
