/*
 * Internal levels of parameter requirement; None is the zero default.
 */
namespace Pos.Settings.Validation.Validators.Settings.Layout
{
    internal enum ButtonBehaviorParametersRequirement
    {
        None,
        Optional,
        Required,
        Constant,
    }
}
