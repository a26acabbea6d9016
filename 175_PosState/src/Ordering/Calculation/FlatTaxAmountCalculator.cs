using System;
using Syrator;

namespace Pos.State.Ordering.Calculation
{
    /// <summary>
    /// Flat taxes add a fixed amount to each taxed item rather than a share of the order total.
    /// </summary>
    public class FlatTaxAmountCalculator : ITaxAmountCalculator
    {
        // Calculates Amounts for a single Tax
        public decimal Calculate( Tax tax, bool isRefund, decimal taxableAmount )
        {
            // Rounds the amount plus tax and then subtracts the amount, so rounding follows the
            // item's full total and not just the flat value. isRefund is not used here.
            return MoneyHelper.Round( Convert.ToDecimal( tax.Amount ) + taxableAmount, tax.RoundingMethod, 2 ) - taxableAmount;
        }

        // Calculates Amounts for a single Tax and also properly allocates those amounts into the OrderItems
        public void Calculate( Tax tax, bool isRefund, TaxableItemCollection taxableItemCollection )
        {
            decimal totalTaxedAmount = 0;

            foreach ( var item in taxableItemCollection.TaxedItems )
            {
                // Flat tax results cannot differ per line item (i.e. rounding or otherwise) so no allocation is needed here
                decimal taxAmount = Calculate( tax, false, item.TaxableAmount );
                // Each item is passed false for isRefund, so the recorded amounts keep the
                // configured sign.
                item.AddTaxAmount( tax.Id, taxAmount, tax.Inclusive );
                totalTaxedAmount += taxAmount;
            }

            taxableItemCollection.TotalTaxedAmount = totalTaxedAmount;
        }
    }
}
