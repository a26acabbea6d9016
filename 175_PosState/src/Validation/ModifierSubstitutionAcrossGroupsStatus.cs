/*
 * Reports a modifier substitution as valid only while its ModifierGroup is null, carrying the
 * Modifier item involved.
 */
namespace Pos.State.Validation
{
    public class ModifierSubstitutionAcrossGroupsStatus : ModifierSubstitutionStatus
    {
        public override bool IsValid => ModifierGroup == null;

        public Item Modifier { get; set; }

        public ModifierGroup ModifierGroup { get; set; }
    }
}
