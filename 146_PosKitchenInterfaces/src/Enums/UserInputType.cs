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

    // The names the kitchen state and the display view use for the same inputs.
    None = Unknown,
    Touch = TouchScreen,
    Pointer = TouchScreen,
}
