/*
 * Checks a single tax against the node's tax list and options, and returns at once when the
 * context has no tax list. It checks display name length, the decimal places of Amount and
 * MinimumAmount, compound priority clashes, whether location rules are available and the exemption
 * fields. For bracket rounding it also checks the bracket table in ValidateTaxBracket, which stops
 * at its first failure in count, start point or gaps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator;
using Pos.Settings;
using Pos.Settings.Validation.Messages;
using Pos.State.Ordering.Calculation;
using System.Runtime.CompilerServices;

namespace Pos.Settings.Validation.Validators
{
    internal class TaxValidator : NodeSettingsValidator
    {
        #region Constructors

        public TaxValidator(ValidationContext validationContext) : base(validationContext) { }

        #endregion
        /// <summary>
        /// Fewest non-deleted brackets, repeating and non-repeating together, that a bracket table
        /// may have.
        /// </summary>
        private const int BracketMinimumCount = 8;
        private const int MaxLength = 100;
        /// <summary>
        /// Null when the context, its NodeSettings or the list is missing; ValidateCore then skips
        /// every check.
        /// </summary>
        private List<Tax> Taxes => ValidationContext?.NodeSettings?.Taxes;

        private Tax TaxToValidate => Target as Tax;
        
        private void ValidateCompoundTaxPrioritiesDuplications(Tax taxToValidate)
        {
            if (Taxes == null)
            {
                return;
            }

            // Any compound tax with a different Id and the same priority clashes; for example, A
            // and B both at priority 1 when A is validated.
            var duplicateTaxes = Taxes.Where(x => x.CompoundTax && taxToValidate.Id != x.Id && x.CompoundTaxPriority == taxToValidate.CompoundTaxPriority).ToList();

            if (duplicateTaxes.Any())
            {
                // The names are joined as 'B' ,'C' , and TrimEnd drops the final comma and space,
                // giving 'B' ,'C'.
                AddSimpleValidationMessage(string.Format(ValidationMessages.DuplicateCompoundTaxPriorities,
                                                        taxToValidate.Name,
                                                        string.Concat(duplicateTaxes.Select(x => $"'{x.Name}' ,")).TrimEnd(',', ' ')), ValidationMessageSeverity.Error);
            }

        }

        protected override void ValidateCore()
        {
            if (Taxes == null)
            {
                return;
            }

            #region Must validate display name
            // Null or whitespace names are skipped; a 101-character name fails.
            if (!string.IsNullOrWhiteSpace(TaxToValidate.DisplayName) && TaxToValidate.DisplayName.Length > MaxLength)
            {
                AddSimpleValidationMessage(string.Format(ValidationMessages.TaxDisplayNameIsTooLong, ValidationMessages.DisplayName, MaxLength), ValidationMessageSeverity.Error);
            } 
            #endregion

            #region Must validate Tax percentage and amount for decimal places
            // Non-percentage taxes allow two decimal places in Amount and MinimumAmount, and
            // percentage taxes allow four.
            if ((TaxToValidate.Type != TaxType.Percentage &&
                    (TaxToValidate.Amount.GetPlaceCount() > 2 || TaxToValidate.MinimumAmount.GetPlaceCount() > 2)))
            {
                AddSimpleValidationMessage(ValidationMessages.TaxAmountTwoDecimalPlacesOnly, ValidationMessageSeverity.Error);
            }
            else if (TaxToValidate.Type == TaxType.Percentage &&
                     (TaxToValidate.Amount.GetPlaceCount() > 4 || TaxToValidate.MinimumAmount.GetPlaceCount() > 4))
            {
                AddSimpleValidationMessage(ValidationMessages.TaxPercentageAmountFourDecimalPlacesOnly, ValidationMessageSeverity.Error);
            }
            #endregion

            if(TaxToValidate.CompoundTax)
            {
                ValidateCompoundTaxPrioritiesDuplications(TaxToValidate);
            }

            #region Validate Tax UseLocation option

            if (TaxToValidate.UseLocationRules)
            {
                var useLocationRulesExists = false;
                // Missing location options count as no location rules, so the warning below is
                // added.
                var locationOptions = ValidationContext?.NodeSettings?.Options?.Location;
                if(locationOptions!= null)
                {
                    var factory = new TaxAmountCalculatorFactory();
                    useLocationRulesExists =  factory.OverrideExists(locationOptions.Country,locationOptions.State);
                }

                if(useLocationRulesExists==false)
                {
                    // A warning, not an error, and it is attached to this tax.
                    AddSimpleValidationMessage(TaxToValidate, ValidationMessages.TaxUseLocationSpecifcRulesWhenNoneExist, ValidationMessageSeverity.Warning);
                }
            }
            #endregion

            #region Validate Tax exemption
            if (TaxToValidate.ExemptionEnabled)
            {
                // The group id and the order amount are checked separately, so both can be
                // reported.
                if (TaxToValidate.ExemptionItemGroupId==0)
                { 
                    AddSimpleValidationMessage(ValidationMessages.ItemGroupRequired, ValidationMessageSeverity.Error);
                }

                if (TaxToValidate.ExemptionOrderAmount == 0)
                {
                    AddSimpleValidationMessage(ValidationMessages.TaxExemptionOrderAmountRequired, ValidationMessageSeverity.Error);
                }

            }
            #endregion

            if (TaxToValidate.RoundingMethod == RoundingMethod.Bracket)
            {
                ValidateTaxBracket(TaxToValidate);
            }

        }

        private void ValidateTaxBracket(Tax taxToValidate)
        {
            // A non-percentage tax is reported here, but the bracket checks still run.
            if (taxToValidate.Type != TaxType.Percentage)
            {
                AddSimpleValidationMessage(ValidationMessages.TaxBracketInvalidTaxType, ValidationMessageSeverity.Error);
            }

            // Deleted brackets are dropped from both lists before any count.
            var nonRepeatingTaxBrackets = taxToValidate.NonRepeatingTaxBrackets.Where(i => !i.IsDeleted).ToList();
            var repeatingTaxBrackets = taxToValidate.RepeatingTaxBrackets.Where(i => !i.IsDeleted).ToList();

            if (repeatingTaxBrackets.Count == 0)
            {
                AddSimpleValidationMessage(ValidationMessages.OneRepeatingTaxBracketRequired, ValidationMessageSeverity.Error);
                return;
            }

            // For example, 1 repeating and 6 non-repeating brackets make 7, below 8, so the table
            // is rejected before any range checks.
            if ((repeatingTaxBrackets.Count + nonRepeatingTaxBrackets.Count) < BracketMinimumCount)
            {
                AddSimpleValidationMessage(string.Format(ValidationMessages.TaxBracketMinimumRequirement, BracketMinimumCount), ValidationMessageSeverity.Error);
                return;
            }

            // Union merges both lists, which are ordered by TaxAmount, not From. The count check
            // above guarantees an element at index 0.
            var taxBrackets = nonRepeatingTaxBrackets.Union(repeatingTaxBrackets).OrderBy(i => i.TaxAmount).ToList();

            // first TaxBracket should have From == 0.0
            if (taxBrackets[0].From != 0)
            {
                AddSimpleValidationMessage(ValidationMessages.TaxBracketFirstEntryNonZero, ValidationMessageSeverity.Error);
                return;
            }

            // Reports only the first TaxAmount that appears more than once, then carries on.
            var duplicateAmount = taxBrackets.GroupBy(i => i.TaxAmount).Select(i => new { Amount = i.Key, Count = i.Count() }).FirstOrDefault(i => i.Count > 1);
            if (duplicateAmount != null)
            {
                AddSimpleValidationMessage(string.Format(ValidationMessages.TaxBracketDuplicateAmount, duplicateAmount.Amount), ValidationMessageSeverity.Error);
            }

            // no gaps or overlaps
            for (var i = 1; i < taxBrackets.Count; i++)
            {
                // Each range must start one cent after the previous one ends. To 0.10 followed by
                // From 0.11 passes, From 0.12 is a gap, and From 0.10 is an overlap.
                if (taxBrackets[i - 1].To + 0.01M != taxBrackets[i].From)
                {
                    AddSimpleValidationMessage(ValidationMessages.TaxBracketGapsOverlaps, ValidationMessageSeverity.Error);
                    return;
                }
            }

            // repeating tax brackets should follow a pattern
            taxBrackets = repeatingTaxBrackets.OrderBy(i => i.TaxAmount).ToList();
            // if 1st repeating bracket has TaxAmount == 0.0, skip it
            if (taxBrackets[0].TaxAmount == 0.0M)
            {
                // A leading zero-amount repeating bracket is left out of the pattern check; if it
                // was the only one, there is nothing left to compare.
                taxBrackets = taxBrackets.Skip(1).ToList();
                if (taxBrackets.Count == 0)
                {
                    return;
                }
            }

            // The fractional parts decide the pattern. A first From of 1.11 gives 0.11 and a last
            // To of 2.10 gives 0.10, and 0.10 + 0.01 equals 0.11, so the pattern holds.
            var diffOfFirst = taxBrackets[0].From - Math.Truncate(taxBrackets[0].From);
            var diffOfLast = taxBrackets.Last().To - Math.Truncate(taxBrackets.Last().To);
            if (diffOfFirst != diffOfLast + 0.01M)
            {
                AddSimpleValidationMessage(ValidationMessages.TaxBracketNoPattern, ValidationMessageSeverity.Error);
            }
        }

    }
}
