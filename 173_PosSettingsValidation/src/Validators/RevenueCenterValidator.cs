/*
 * Requires a revenue center to have at least one non-deleted tax link, then passes its tax links
 * to ValidateChildCollection.
 */
using System.Linq;
using Pos.Settings.Typing;
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators
{
    internal class RevenueCenterValidator : NodeSettingsValidator
    {
        #region Constructors

        public RevenueCenterValidator(ValidationContext validationContext) : base(validationContext) { }

        #endregion

        private RevenueCenter RevenueCenter
        {
            get { return Target as RevenueCenter; }
        }

        /// <summary>
        /// Revenue center validator
        /// </summary>
        protected override void ValidateCore()
        {
            // With no live tax only a warning is added, and the return skips
            // ValidateChildCollection for the tax list.
            if ( this.RevenueCenter.Taxes.WhereNotDeleted().FirstOrDefault() == null )
            {
                AddSimpleValidationMessage("No taxes assigned.", ValidationMessageSeverity.Warning);
                return;
            }

            // validate taxes

            ValidateChildCollection(this.RevenueCenter.Taxes, i => i.TaxId, i => i.Taxes, "TaxId", DataType.Tax);

        }
    }
}
