/*
 * Checks a loyalty plan. The plan must keep at least one non-deleted reward, and each such reward
 * must point to an existing loyalty reward, with an inactive one raising a warning. For point
 * plans, the factors are fed into duplicate trackers, and their errors are added after the loop.
 */
namespace Pos.Settings.Validation.Validators
{
    using System;
    using System.Linq;
    using Pos.Settings;
    using Pos.Settings.Typing;
    using Pos.Settings.Validation.Messages;

    /// <summary>
    ///     This type encapsulate validation rules for the <see cref="Pos.Settings.LoyaltyPlan"/> type.
    /// </summary>
    internal class LoyaltyPlanValidator : NodeSettingsValidator
    {
        /// <summary>
        ///     Gets the <see cref="LoyaltyPlan"/> that is being validated.
        /// </summary>
        private LoyaltyPlan LoyaltyPlan => Target as LoyaltyPlan;

        /// <summary>
        ///     Initialize a new instance of the <see cref="LoyaltyPlanValidator"/> type.
        /// </summary>
        /// <param name="validationContext"></param>
        public LoyaltyPlanValidator(ValidationContext validationContext)
            : base(validationContext)
        {
        }

        /// <inheritdoc />
        protected override void ValidateCore()
        {
            // Rewards that exist only as deleted entries count as none: a plan with two rewards,
            // both deleted, gets the same message as an empty one.
            if (LoyaltyPlan.Rewards.Count == 0 || LoyaltyPlan.Rewards.All(r => r.IsDeleted))
            {
                AddSimpleValidationMessage(LoyaltyPlan, ValidationMessages.LoyaltyPlanRewardRequired);
            }

            foreach (LoyaltyPlanReward reward in LoyaltyPlan.Rewards.WhereNotDeleted())
            {
                var loyaltyReward = ValidationContext.GetKeyedSettingsObject<LoyaltyReward>(i => i.LoyaltyRewards, reward.RewardId);
                // A missing reward is an error attached to the plan's reward entry; an inactive
                // one is only a warning, since the reference still resolves.
                if (loyaltyReward == null)
                {
                    AddIdNotFoundError(reward, reward.RewardId, nameof(reward.RewardId), DataType.LoyaltyReward);
                }
                else if (!loyaltyReward.IsActive)
                {
                    AddSimpleValidationMessage(MessageUtilities.GetSettingIsInactiveMessage(loyaltyReward, DataType.LoyaltyReward), ValidationMessageSeverity.Warning);
                }
            }

            if (LoyaltyPlan.Type == LoyaltyPlanType.Point)
            {
                // The cast depends on Type matching the runtime class; a Point type on any other
                // class throws InvalidCastException.
                var pointPlan = (PointPlan)LoyaltyPlan;
                var idTracker = new DuplicateItemTracker<int, LoyaltyPlanFactor>(pointPlan.Factors, "Id");
                var thresholdTracker = new DuplicateItemTracker<int, LoyaltyPlanFactor>(pointPlan.Factors, "Threshold");
                // Unlike the rewards above, factors are not filtered by WhereNotDeleted here.
                foreach (LoyaltyPlanFactor pointFactor in pointPlan.Factors)
                {
                    idTracker.Evaluate(pointFactor.Id, pointFactor);
                    thresholdTracker.Evaluate(pointFactor.Id, pointFactor);
                }

                // Both trackers report only after every factor has been evaluated.
                foreach (var error in idTracker.GenerateErrors(pointPlan.Factors))
                {
                    AddMessage(error);
                }

                foreach (var error in thresholdTracker.GenerateErrors(pointPlan.Factors))
                {
                    AddMessage(error);
                }
            }
        }
    }
}
