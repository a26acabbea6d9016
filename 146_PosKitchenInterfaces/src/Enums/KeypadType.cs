/*
 * Lists the keypad kinds, and None is zero, the default for KeypadType.
 */
namespace Pos.Kitchen.Interfaces.Enums;

public enum KeypadType
{
    None,
    Keyboard,
    Serial,
}
