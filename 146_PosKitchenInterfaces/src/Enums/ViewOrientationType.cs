/*
 * Lists the view orientations, and Unknown is zero, so an unset orientation reads as Unknown.
 */
namespace Pos.Kitchen.Interfaces.Enums;

public enum ViewOrientationType
{
    Unknown,
    Horizontal,
    Vertical,
}
