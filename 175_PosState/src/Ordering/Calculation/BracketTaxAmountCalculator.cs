using System.Linq;
using Syrator;

namespace Pos.State.Ordering.Calculation
{
    /// <summary>
    /// Picks a fixed TaxAmount from a bracket table: a non-repeating bracket covering the amount
    /// wins, otherwise the repeating brackets are cycled through. Brackets are inclusive at both
    /// ends (From &lt;= amount &lt;= To).
    /// </summary>
    public class BracketTaxAmountCalculator : PercentSalesTaxAmountCalculator
    {
        // Calculates Amounts for a single Tax
        public override decimal Calculate( Tax tax, bool isRefund, decimal taxableAmount )
        {
            var taxedAmount = 0.00m;

            // First try to find a non-repeating bracket
            var taxBracket = tax.NonRepeatingTaxBrackets.FirstOrDefault( i => i.From <= taxableAmount && i.To >= taxableAmount );
            if ( taxBracket !=null )
            {
                taxedAmount = taxBracket.TaxAmount;
            }
            else if ( tax.RepeatingTaxBrackets.Any() )
            {
                // Only repeating brackets
                var brackets = tax.RepeatingTaxBrackets.OrderBy( i => i.TaxAmount ).ToList();

                // Remove the non-taxable brackets
                if ( brackets[ 0 ].TaxAmount == 0 )
                {
                    // A leading zero-tax bracket only applies once, so it is dropped before the
                    // repeating cycle is measured.
                    brackets = brackets.Skip( 1 ).ToList();
                }

                // Calculate how many repeating brackets exist and sum their values.
                var bracketDeltaAndTaxDelta = ( Amount: brackets.Last().To - brackets[ 0 ].From + 0.01m, Tax: brackets.Last().TaxAmount - brackets[ 0 ].TaxAmount + 0.01m );
   
                // Each full cycle subtracts the cycle's width and adds its tax; the loop ends once
                // the remainder fits inside the last bracket's To.
                var remainder = taxableAmount;
                var maxRepeatingThreshold = brackets.Last().To;
                while ( remainder > maxRepeatingThreshold )
                {
                    taxedAmount += bracketDeltaAndTaxDelta.Tax;
                    remainder = remainder - bracketDeltaAndTaxDelta.Amount;
                }

                // remainder should not exceed any repeating bracket now
                var repeatingRateBracket = brackets.FirstOrDefault( i => i.From <= remainder && i.To >= remainder );
                // A remainder falling in a gap between brackets adds no tax for that part.
                if ( repeatingRateBracket != null )
                {
                    taxedAmount += repeatingRateBracket.TaxAmount;
                }
            }

            // Bracket amounts are fixed values, so refunds only flip the sign and no rounding is
            // applied.
            return isRefund ? -taxedAmount : taxedAmount;
        }

        // Calculates Amounts for a single Tax and also properly allocates those amounts into the OrderItems
        public override void Calculate( Tax tax, bool isRefund, TaxableItemCollection taxableItemCollection )
        {
            // Calculate the total Tax Amount
            taxableItemCollection.TotalTaxedAmount = Calculate( tax, isRefund, taxableItemCollection.TotalTaxableAmount);

            // Allocate some part of the total tax amount to all items which get Taxed with this Tax
            MoneyHelper.Allocate( taxableItemCollection.TaxedItems,
                                  taxableItemCollection.TotalTaxedAmount,
                                  item => Calculate( tax, isRefund, item.TaxableAmount ),
                                  ( item, amt ) => item.AddTaxAmount( tax.Id, amt, tax.Inclusive ),
                                  true,
                                  item => item.TaxableAmount );
        }
    }
}
