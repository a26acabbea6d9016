/*
 * Label direction choices; None is 0, the default for unset fields.
 */
namespace Syrator.Hardware
{
    public enum LabelOrientation
    {
        None,
        Horizontal,
        Vertical
    }
}
