/*
 * Checks the tender set in the system options as the end-of-day tender. Each failed step ends the
 * checks, so a tender that does not resolve or has the wrong type never reaches the active check.
 */
using Pos.Settings.Typing;
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators
{
    internal class SystemOptionsValidator : NodeSettingsValidator
    {
        #region Constructors

        public SystemOptionsValidator(ValidationContext validationContext) : base(validationContext) { }

        #endregion

        private SystemOptions SystemOptions => Target as SystemOptions;

        protected override void ValidateCore()
        {
            var tenderToValidate = ValidationContext.GetKeyedSettingsObject(i => i.Tenders, this.SystemOptions.TenderId);

            if ( tenderToValidate == null )
            {
                AddIdNotFoundError(this.SystemOptions.TenderId, "TenderId", DataType.Tender);
                return;
            }

            // Only Cash, CreditCard and Check tenders are accepted; any other type is reported by
            // the tender's name.
            if(tenderToValidate.Type != TenderType.Cash && 
                tenderToValidate.Type != TenderType.CreditCard &&
                tenderToValidate.Type != TenderType.Check)
            {
                this.AddSimpleValidationMessage(string.Format(ValidationMessages.TenderNotValidForEODTender, tenderToValidate.Name), ValidationMessageSeverity.Error);
                return;
            }

            // A tender of an allowed type still fails when it is inactive, and the message is
            // formatted with the tender's name.
            if (!tenderToValidate.IsActive)
            {
                this.AddSimpleValidationMessage(string.Format(ValidationMessages.DiscountNotActive, tenderToValidate.Name), ValidationMessageSeverity.Error);
            }
        }
    }
}
