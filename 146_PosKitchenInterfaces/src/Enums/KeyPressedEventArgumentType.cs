namespace Pos.Kitchen.Interfaces.Enums;

/// <summary>
/// Tells which KeyEventArgs property of KeyPressedEventArgs holds the key event.
/// </summary>
public enum KeyPressedEventArgumentType
{
    Unknown,
    WindowsInput,  // Type is System.Windows.Input.KeyEventArgs
    WindowsForms,  // Type is System.Windows.Forms.KeyEventArgs
}
