/*
 * Checks the whole tender list for exactly one default cash tender, meaning a non-deleted Cash
 * tender whose DefaultAmount is zero, and requires that tender to be active.
 */
using System.Collections.Generic;
using System.Linq;
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators
{
    internal class TenderValidator : NodeSettingsValidator
    {
        private List<Tender> Tenders => Target as List<Tender>;

        public TenderValidator( ValidationContext validationContext ) : base( validationContext )
        {
        }

        /// <summary>
        ///     Tender validator
        /// </summary>
        protected override void ValidateCore()
        {
            // For example, two live Cash tenders with a zero default amount give the more-than-one
            // error and return, so the active check is skipped.
            var cashDefaultTenders =
                Tenders.Where( i => i.Type == TenderType.Cash && i.DefaultAmount == 0 && !i.IsDeleted ).ToList();

            if ( cashDefaultTenders.Count == 0 )
            {
                AddSimpleValidationMessage(
                    "No default cash tender (default amount = $0.00) defined.",
                    ValidationMessageSeverity.Error );
                return;
            }

            if ( cashDefaultTenders.Count > 1 )
            {
                AddSimpleValidationMessage(
                    "More than one default cash tender (default amount = $0.00) is defined.",
                    ValidationMessageSeverity.Error );
                return;
            }

            // Reached only with exactly one match; an inactive match is an error.
            if ( !cashDefaultTenders[0].IsActive )
            {
                AddSimpleValidationMessage(
                    ValidationMessages.InactiveDefaultCashTender,
                    ValidationMessageSeverity.Error );
            }
        }
    }
}
