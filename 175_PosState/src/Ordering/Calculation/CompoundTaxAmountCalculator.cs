/*
 * Computes compound taxes, where each tax in priority order is charged on the base plus the taxes
 * before it. Calculate sorts the taxes by CompoundTaxPriority and picks the exclusive or inclusive
 * path based on the first tax alone. Each path rounds every tax to two places and adds it to
 * TotalTaxedAmount instead of replacing it. MoneyHelper.Allocate then spreads that rounded amount
 * over TaxedItems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator;

namespace Pos.State.Ordering.Calculation
{
    public class CompoundTaxAmountCalculator : PercentSalesTaxAmountCalculator
    {
        // Calculates Amounts for a single compound rate tax (logic is tailored around example in UQ-1728)
        public void Calculate( IEnumerable<Tax> compoundTaxes, bool isRefund, TaxableItemCollection taxableItemCollection )
        {
            // ToList gives a private copy, so the RemoveAt calls in the recursion leave the
            // caller's sequence intact. First below throws on an empty list, so at least one tax
            // is required.
            var compoundTaxesList = compoundTaxes.OrderBy( i => i.CompoundTaxPriority ).ToList();

            if ( compoundTaxesList.First().Inclusive == false )
            {
                CalculateExclusiveTaxRecursive( compoundTaxesList, isRefund, taxableItemCollection );
            }
            else
            {
                CalculteInclusiveTax( compoundTaxesList, isRefund, taxableItemCollection );
            }
        }

        // Right to left compounding per UQ-1728 for exclusive tax
        private decimal CalculateExclusiveTaxRecursive( List<Tax> compoundTaxesList, bool isRefund, TaxableItemCollection taxableItemCollection )
        {
            // With no taxes left, the recursion bottoms out at the untaxed total.
            if ( compoundTaxesList.Count() == 0 )
            {
                return taxableItemCollection.TotalTaxableAmount;
            }
            else
            {
                // The last tax is removed before recursing, so lower-priority taxes are computed
                // first and the highest-priority tax is computed last.
                var currentTax = compoundTaxesList.ElementAt( compoundTaxesList.Count() - 1 );
                compoundTaxesList.RemoveAt( compoundTaxesList.Count() - 1 );
                var lowerCompoundValues = CalculateExclusiveTaxRecursive( compoundTaxesList, isRefund, taxableItemCollection );

                var calculatedAmount = MoneyHelper.Round( Calculate( currentTax.Amount, currentTax.Inclusive, isRefund, lowerCompoundValues ), currentTax.RoundingMethod, 2 );
                taxableItemCollection.TotalTaxedAmount += calculatedAmount;

                MoneyHelper.Allocate( taxableItemCollection.TaxedItems,
                                    calculatedAmount,
                                    item => Calculate( currentTax, isRefund, item.TaxableAmount + item.GetTotalCompoundTaxAmount() ),
                                    ( item, amt ) => item.AddCompoundExclusiveTaxAmount( currentTax.Id, amt, currentTax.Inclusive ),
                                    true,
                                    item => item.TaxableAmount );
                // This grows the base by this tax's rate for the next tax out. For example, 100 at
                // 10% returns 110, so a following 5% tax yields 5.50.
                lowerCompoundValues *= ( (currentTax.Amount/100) + 1 );
                return ( lowerCompoundValues );
            }
        }

        // Left to right compounding per UQ-1728 for inclusive tax
        private void CalculteInclusiveTax( List<Tax> compoundTaxesList, bool isRefund, TaxableItemCollection taxableItemCollection )
        {
            var subtotal = CalculateTotalInclusiveRate( compoundTaxesList );
            // Dividing by the compounded rate recovers the pre-tax base. For example, 115.50 /
            // (1.10 × 1.05) = 100.
            var totalDividedByTotalRate = taxableItemCollection.TotalTaxableAmount / subtotal;

            foreach ( var comp in compoundTaxesList )
            {
                // Each tax is applied as exclusive to the running base, giving 10.00 and then 5.50
                // in that example.
                var calculatedAmount = MoneyHelper.Round( Calculate( comp.Amount, false, isRefund, totalDividedByTotalRate ), comp.RoundingMethod, 2 );

                taxableItemCollection.TotalTaxedAmount += calculatedAmount;

                MoneyHelper.Allocate( taxableItemCollection.TaxedItems,
                                    calculatedAmount,
                                    item => Calculate( comp.Amount, false, isRefund, item.TaxableAmount ),
                                    ( item, amt ) => item.AddTaxAmount( comp.Id, amt, comp.Inclusive ),
                                    true,
                                    item => item.TaxableAmount );
                totalDividedByTotalRate *= ((comp.Amount / 100) + 1);
            }
        }

        // This is used to compound percents per UQ-1728
        private decimal CalculateTotalInclusiveRate( List<Tax> compoundTaxesList )
        {
            // The fold starts at 1 and multiplies by (1 + rate/100) for each tax.
            return compoundTaxesList.Aggregate( 1m, ( accumulator, nextItem ) => accumulator * ( nextItem.Amount / 100 + 1 ) );
        }
    }
}
