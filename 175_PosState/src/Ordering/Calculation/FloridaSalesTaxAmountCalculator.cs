using System;
using Syrator;

namespace Pos.State.Ordering.Calculation
{
    public class FloridaSalesTaxAmountCalculator : PercentSalesTaxAmountCalculator
    {
        // Calculates Amounts for a single Tax
        public override decimal Calculate( Tax tax, bool isRefund, decimal taxableAmount )
        {
            // Taxes whole dollars and cents separately: whole dollars are rounded down, and the
            // cents carry over any fraction lost from the dollar tax.
            var floridaTaxRate = ( tax.Amount / 100 );

            if ( isRefund )
            {
                // The amount is negated before splitting, so a refund is worked out on its
                // mirrored value.
                taxableAmount = -taxableAmount;
            }

            var dollarAmount = MoneyHelper.Round( taxableAmount, RoundingMethod.TowardZero, 0 );
            var totalDollarAmount = dollarAmount * floridaTaxRate;
            var roundedDollarAmount = MoneyHelper.Round( totalDollarAmount, RoundingMethod.TowardZero, 2 );

            // Determine if dollar line item came out with more than 2 decimal places remaining
            // and add remainder to cents transaction
            var leftOverTaxFromDollarAmount = totalDollarAmount - roundedDollarAmount;

            // Determine the value of the cents to be taxed
            var centLineItemToTax = MoneyHelper.Round( taxableAmount - dollarAmount, RoundingMethod.Nearest, 2 );
            var roundedCentsTaxAmount = 0.00m;
            // Cents below ten are tax-free unless the dollar part left a fraction to carry over;
            // the cents tax is always rounded up.
            if ( Math.Abs( centLineItemToTax ) >= .10m || leftOverTaxFromDollarAmount != 0 )
            {
                roundedCentsTaxAmount = MoneyHelper.Round( ( centLineItemToTax * floridaTaxRate ) + leftOverTaxFromDollarAmount, RoundingMethod.AwayFromZero, 2 );
            }

            // Add cents amount to dollar amount
            return roundedDollarAmount + roundedCentsTaxAmount;
        }
    }
}
