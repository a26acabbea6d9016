/*
 * Text alignment choices; None is 0, the default for unset fields.
 */
namespace Syrator.Hardware
{
    public enum JustificationType
    {
        None,
        Center,
        Left,
        Right
    }
}
