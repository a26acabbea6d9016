namespace Pos.Kitchen.Interfaces.Enums;

/// <summary>
/// Input mode; DualKeypad goes with HasDualKeypadConfiguration.
/// </summary>
public enum UserInputType
{
    Unknown,
    SingleKeypad,
    DualKeypad,
    TouchScreen,
}
