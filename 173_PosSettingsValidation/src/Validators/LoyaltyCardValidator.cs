namespace Pos.Settings.Validation.Validators
{
    using Pos.Settings;
    using Pos.Settings.Typing;
    using Pos.Settings.Validation.Messages;

    /// <summary>
    /// This type encapsulate validation rules for the <see cref="Pos.Settings.LoyaltyCard"/> type.
    /// </summary>
    internal class LoyaltyCardValidator : NodeSettingsValidator
    {
        /// <summary>
        /// Gets the <see cref="LoyaltyCard"/> that is being validated.
        /// </summary>
        private LoyaltyCard LoyaltyCard => Target as LoyaltyCard;

        /// <summary>
        /// Initialize a new instance of the <see cref="LoyaltyCardValidator"/> type.
        /// </summary>
        /// <param name="validationContext"></param>
        public LoyaltyCardValidator(ValidationContext validationContext)
            : base(validationContext)
        {
        }

        /// <inheritdoc />
        protected override void ValidateCore()
        {
            // Deleted plan links are skipped, so a card may reference a plan id that no longer
            // resolves as long as that link is marked deleted.
            foreach (LoyaltyCardPlan plan in LoyaltyCard.Plans.WhereNotDeleted())
            {
                var loyaltyPlan = ValidationContext.GetKeyedSettingsObject<LoyaltyPlan>(i => i.LoyaltyPlans, plan.LoyaltyPlanId);
                if (loyaltyPlan == null)
                {
                    // A missing plan is an error, while an inactive plan at 42 is only a warning,
                    // so the card still validates structurally.
                    AddIdNotFoundError(plan, plan.LoyaltyPlanId, nameof(plan.LoyaltyPlanId), DataType.LoyaltyPlan);
                }
                else if (!loyaltyPlan.IsActive)
                {
                    // This overload attaches the message to the card itself, not to the plan link,
                    // because it passes no source.
                    AddSimpleValidationMessage(MessageUtilities.GetSettingIsInactiveMessage(loyaltyPlan, DataType.LoyaltyPlan), ValidationMessageSeverity.Warning);
                }
            }
        }
    }
}
