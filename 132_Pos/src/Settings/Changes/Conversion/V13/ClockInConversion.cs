/*
 * Clears ClockIn button assignments. The base is constructed with ButtonBehavior.ClockIn, and the
 * override sets the behavior to Unassigned while leaving the parameters string unchanged.
 */
namespace Pos.Settings.Changes.Conversion.V13
{
    using ButtonBehavior = Pos.ButtonBehavior;

    internal class ClockInConversion : ButtonBehaviorConversion
    {
        internal ClockInConversion() : base(ButtonBehavior.ClockIn)
        {
        }

        protected override void ProcessBehavior(ref ButtonBehavior behavior, ref string parameters)
        {
            behavior = ButtonBehavior.Unassigned;
        }
    }
}
