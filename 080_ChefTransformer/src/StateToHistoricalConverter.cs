/*
 * Translates enum values from the Pos.State.Ordering model into the Pos.Historical members of the
 * same name, with one converter per enum. A value with no listed case throws NotSupportedException
 * instead of passing through, so a member added to a state enum needs a matching case here before
 * it can be converted.
 */
using System;
using PosHistorical = Pos.Historical;
using PosState = Pos.State.Ordering;

namespace Chef.Transformer
{
    internal static class StateToHistoricalConverter
    {
        /// <summary>
        /// Throws for any source other than the four listed, including integers cast to the enum.
        /// </summary>
        internal static PosHistorical.DiscountSource GetDiscountSource(PosState.DiscountSource source)
        {
            switch (source)
            {
                case PosState.DiscountSource.Engine: return PosHistorical.DiscountSource.Engine;
                case PosState.DiscountSource.Manual: return PosHistorical.DiscountSource.Manual;
                case PosState.DiscountSource.OpenDiscount: return PosHistorical.DiscountSource.OpenDiscount;
                case PosState.DiscountSource.QualifierDiscount: return PosHistorical.DiscountSource.QualifierDiscount;
                default: throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Copies flags one at a time by name, so the result does not depend on the two enums using
        /// the same bit values. Starting from zero means a state with no flags gives an empty
        /// deposit state.
        /// </summary>
        internal static PosHistorical.OrderDepositState GetOrderDepositState(PosState.OrderDepositState state)
        {
            var deposit = new PosHistorical.OrderDepositState();

            if (state.HasFlag(PosState.OrderDepositState.ComputedFromProductList))
                deposit |= PosHistorical.OrderDepositState.ComputedFromProductList;

            if (state.HasFlag(PosState.OrderDepositState.ReturnDepositValueToTotal))
                deposit |= PosHistorical.OrderDepositState.ReturnDepositValueToTotal;

            if (state.HasFlag(PosState.OrderDepositState.UseExternalValue))
                deposit |= PosHistorical.OrderDepositState.UseExternalValue;

            // Any state with a bit set in mask 248 (binary 11111000, bits 3 to 7) throws here.
            // Flags already copied above are discarded along with the result.
            if (((int)state & 248) != 0)
                throw new NotSupportedException();

            return deposit;
        }

        /// <summary>
        /// Maps only Dot, Engine and External; anything else throws.
        /// </summary>
        internal static PosHistorical.PaymentSource GetPaymentSource(PosState.PaymentSource source)
        {
            switch (source)
            {
                case PosState.PaymentSource.Dot: return PosHistorical.PaymentSource.Dot;
                case PosState.PaymentSource.Engine: return PosHistorical.PaymentSource.Engine;
                case PosState.PaymentSource.External: return PosHistorical.PaymentSource.External;
                default: throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Covers Normal, Paid, Change, Tip, TopUp and Deposit; any other value throws, and the
        /// exception goes up to the caller.
        /// </summary>
        internal static PosHistorical.PaymentDetailAdjustmentType GetPaymentDetailAdjustmentType(PosState.PaymentDetailAdjustmentType type)
        {
            switch (type)
            {
                case PosState.PaymentDetailAdjustmentType.Normal: return PosHistorical.PaymentDetailAdjustmentType.Normal;
                case PosState.PaymentDetailAdjustmentType.Paid: return PosHistorical.PaymentDetailAdjustmentType.Paid;
                case PosState.PaymentDetailAdjustmentType.Change: return PosHistorical.PaymentDetailAdjustmentType.Change;
                case PosState.PaymentDetailAdjustmentType.Tip: return PosHistorical.PaymentDetailAdjustmentType.Tip;
                case PosState.PaymentDetailAdjustmentType.TopUp: return PosHistorical.PaymentDetailAdjustmentType.TopUp;
                case PosState.PaymentDetailAdjustmentType.Deposit: return PosHistorical.PaymentDetailAdjustmentType.Deposit;
                default: throw new NotSupportedException();
            }
        }
    }
}
