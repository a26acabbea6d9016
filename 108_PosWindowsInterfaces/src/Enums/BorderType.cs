/*
 * Border style choices with fixed numeric values from zero to two.
 */
namespace Pos.Windows.Interfaces.Enums
{
    public enum BorderType
    {
        None = 0,
        TwoDimensional = 1,
        ThreeDimensional = 2
    }
}
