/*
 * Validates tip and signature options. When limiting by destination is turned on, at least one
 * live destination in the node settings must have the tip and signature dialog enabled. When
 * limiting is off, nothing is checked.
 */
namespace Pos.Settings.Validation.Validators
{
    #region Using Directives

    using System.Linq;

    using Pos.Settings.Validation.Messages;

    #endregion

    internal class TipAndSignatureOptionsValidator : NodeSettingsValidator
    {
        #region Properties

        /// <summary>
        ///     Gets the tip and signature options.
        /// </summary>
        /// <value>
        ///     The tip and signature options.
        /// </value>
        private TipAndSignatureOptions TipAndSignatureOptions => Target as TipAndSignatureOptions;

        #endregion

        #region Constructors

        public TipAndSignatureOptionsValidator(ValidationContext validationContext)
            : base(validationContext)
        {
        }

        #endregion

        #region Methods

        protected override void ValidateCore()
        {
            // With limiting off, destination settings do not matter, so the method returns without
            // adding a message.
            if (!TipAndSignatureOptions.LimitByDestination)
            {
                return;
            }

            // Searches every destination in the node settings, not only ones linked to these
            // options. Deleted destinations are ignored, so a node whose only enabled destination
            // is deleted fails.
            if (!ValidationContext.NodeSettings.Destinations.Any(
                i => !i.IsDeleted && i.TipAndSignatureDialogEnabled))
            {
                AddSimpleValidationMessage(
                    ValidationMessages.ValidateTipAndSignatureOptionsLimitByDestination,
                    ValidationMessageSeverity.Error);
            }
        }

        #endregion
    }
}
