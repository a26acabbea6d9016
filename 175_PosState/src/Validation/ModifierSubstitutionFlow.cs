/*
 * Three substitution outcomes, with NoError as the zero default.
 */
namespace Pos.State.Validation
{
    public enum ModifierSubstitutionFlow
    {
        NoError = 0,
        SubSub = 1,
        NoSub = 2
    }
}
