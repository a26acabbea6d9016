/*
 * Maps ordering-state enums to their historical counterparts: discount source, order deposit
 * state, payment source and payment detail adjustment type. Each mapping names the members it
 * accepts and throws NotSupportedException for anything else, so a new ordering enum value fails
 * conversion until a case is written for it. Deposit state is a flags value and is rebuilt bit by
 * bit rather than matched as a whole.
 */
using Pos.Historical;
using System;

namespace Pos.State.Historical
{
    internal static class StateToHistoricalConverter
    {
        internal static Pos.Historical.DiscountSource GetDiscountSource(Ordering.DiscountSource source)
        {
            switch (source)
            {
                case Ordering.DiscountSource.LoyaltyAward:
                    return DiscountSource.LoyaltyAward;
                case Ordering.DiscountSource.LoyaltyCard:
                    return DiscountSource.LoyaltyCard;
                case Ordering.DiscountSource.Other:
                    return DiscountSource.Other;
                case Ordering.DiscountSource.CompCard:
                    return DiscountSource.CompCard;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Each known flag is copied across on its own, so combinations survive: Applied with
        /// Deleted gives historical Applied with Deleted, and a state with none of the three gives
        /// Default.
        /// </summary>
        internal static OrderDepositState GetOrderDepositState(Ordering.OrderDepositState state)
        {
            OrderDepositState result = OrderDepositState.Default;

            if (state.HasFlag(Ordering.OrderDepositState.Applied))
            {
                result |= OrderDepositState.Applied;
            }

            if (state.HasFlag(Ordering.OrderDepositState.Deleted))
            {
                result |= OrderDepositState.Deleted;
            }

            if (state.HasFlag(Ordering.OrderDepositState.Surrendered))
            {
                result |= OrderDepositState.Surrendered;
            }

            // Any bit outside Ordering.OrderDepositState.All throws after the known flags are
            // collected, so a state with one unknown bit fails even when it also has known ones.
            if ((state & (~Ordering.OrderDepositState.All)) != 0)
            {
                throw new NotSupportedException();
            }
            
            return result;
        }

        /// <summary>
        /// Both Default and ExternalProcessor become historical Default, so the archived value
        /// cannot tell them apart.
        /// </summary>
        internal static PaymentSource GetPaymentSource(Ordering.PaymentSource source)
        {
            switch (source)
            {
                case Ordering.PaymentSource.Default:
                    return PaymentSource.Default;
                case Ordering.PaymentSource.PaymentDevice:
                    return PaymentSource.PaymentDevice;
                case Ordering.PaymentSource.PayAtTable:
                    return PaymentSource.PayAtTable;
                // An external processor's payment (LevelUp, Fenletec) was taken at the register,
                // not on the payment device; the archive has no member of its own for it.
                case Ordering.PaymentSource.ExternalProcessor:
                    return PaymentSource.Default;
                default:
                    throw new NotSupportedException();
            }
        }
        
        /// <summary>
        /// Maps one to one by member name, None included; any other value throws.
        /// </summary>
        internal static PaymentDetailAdjustmentType GetPaymentDetailAdjustmentType(Ordering.PaymentDetailAdjustmentType type)
        {
            switch (type)
            {
                case Ordering.PaymentDetailAdjustmentType.Adjust:
                    return PaymentDetailAdjustmentType.Adjust;
                case Ordering.PaymentDetailAdjustmentType.Change:
                    return PaymentDetailAdjustmentType.Change;
                case Ordering.PaymentDetailAdjustmentType.Initial:
                    return PaymentDetailAdjustmentType.Initial;
                case Ordering.PaymentDetailAdjustmentType.TransferFrom:
                    return PaymentDetailAdjustmentType.TransferFrom;
                case Ordering.PaymentDetailAdjustmentType.TransferTo:
                    return PaymentDetailAdjustmentType.TransferTo;
                case Ordering.PaymentDetailAdjustmentType.None:
                    return PaymentDetailAdjustmentType.None;
                default:
                    throw new NotSupportedException();
            }
        }

    }

}
