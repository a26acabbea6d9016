/*
 * Button drawing styles numbered 1 to 8; zero is Unknown, which EnumConverter never returns.
 */
namespace Pos.Windows.Interfaces.Enums
{
    public enum UserDefinedButtonType
    {
        Unknown = 0,
        Classic = 1,
        Flat = 2,
        Glass = 3,
        Gradient = 4,
        HandDrawn = 5,
        Image = 6,
        Shaded = 7,
        Sharp = 8
    }
}
