/*
 * Result types for a modifier substitution check. The success type is always valid; the flow type
 * is valid only when its flow value is NoError and may carry the two modifiers the result
 * concerns.
 */
using Pos.State.Ordering;

namespace Pos.State.Validation
{
    public abstract class ModifierSubstitutionStatus
    {
        public abstract bool IsValid { get; }
    }

    public class ModifierSubstitutionSuccessStatus : ModifierSubstitutionStatus
    {
        public override bool IsValid => true;
    }

    public class ModifierSubstitutionFlowStatus : ModifierSubstitutionStatus
    {
        public ModifierSubstitutionFlow Status { get; }

        public override bool IsValid => this.Status == ModifierSubstitutionFlow.NoError;

        public OrderItemModifier ModifierA { get; }

        public OrderItemModifier ModifierB { get; }

        /// <summary>
        /// This overload leaves both modifiers null.
        /// </summary>
        public ModifierSubstitutionFlowStatus(ModifierSubstitutionFlow status)
        {
            this.Status = status;
        }

        public ModifierSubstitutionFlowStatus(ModifierSubstitutionFlow status, OrderItemModifier modifierA, OrderItemModifier modifierB)
        {
            this.Status = status;
            this.ModifierA = modifierA;
            this.ModifierB = modifierB;
        }
    }
}
