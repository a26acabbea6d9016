/*
 * Wraps a key press from either WPF or Windows Forms in a single EventArgs type. Each constructor
 * sets only one of the two key-event properties and records which one in KeyPressedArgumentType.
 * The other property stays null, so a handler should check KeyPressedArgumentType before reading
 * either property.
 */
using Pos.Kitchen.Interfaces.Enums;
using System;
using Keyboard = System.Windows.Forms;

namespace Pos.Kitchen.Interfaces.EventArguments;

public class KeyPressedEventArgs : EventArgs
{
    public KeyPressedEventArgumentType KeyPressedArgumentType { get; }
    public Keyboard.KeyEventArgs WindowsFormsKeyEventArgs { get; }
    public System.Windows.Input.KeyEventArgs WindowsInputKeyEventArgs { get; }
    #region  Constructors & Destructors
    public KeyPressedEventArgs(System.Windows.Input.KeyEventArgs keyEventArgs)
    {
        WindowsInputKeyEventArgs = keyEventArgs;
        KeyPressedArgumentType = KeyPressedEventArgumentType.WindowsInput;
    }

    public KeyPressedEventArgs(Keyboard.KeyEventArgs keyEventArgs)
    {
        WindowsFormsKeyEventArgs = keyEventArgs;
        KeyPressedArgumentType = KeyPressedEventArgumentType.WindowsForms;
    }
    #endregion
}
