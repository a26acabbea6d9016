using Syrator;

namespace Pos.State.Ordering.Calculation
{
    /// <summary>
    /// Percent tax is rate times amount; inclusive amounts are divided by (1 + rate) to take out
    /// the share already included.
    /// </summary>
    public class PercentSalesTaxAmountCalculator : ITaxAmountCalculator
    {
        // Calculates Amounts for a single Tax
        public virtual decimal Calculate( Tax tax, bool isRefund, decimal taxableAmount )
        {
            return Calculate( tax.Amount, tax.Inclusive, isRefund, taxableAmount );
        }

        protected virtual decimal Calculate( decimal taxAmount, bool inclusive, bool isRefund, decimal taxableAmount )
        {
            var taxRate = taxAmount / 100m;
            taxableAmount *= taxRate;
            if ( isRefund )
            {
                taxableAmount = -taxableAmount;
            }

            if ( inclusive == false )
            {
                return taxableAmount;
            }

            // For example, 110 inclusive at 10% gives 11 / 1.10 = 10.
            return taxableAmount / ( 1.00m + taxRate );
        }

        // Calculates Amounts for a single Tax and also properly allocates those amounts into the OrderItems
        public virtual void Calculate( Tax tax, bool isRefund, TaxableItemCollection taxableItemCollection )
        {
            // Calculate the total Tax Amount
            taxableItemCollection.TotalTaxedAmount = MoneyHelper.Round( Calculate( tax, isRefund, taxableItemCollection.TotalTaxableAmount),
                                                                        tax.RoundingMethod, 2);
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
