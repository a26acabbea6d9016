using System;

namespace Pos.Windows.ViewModels
{
    /// <summary>
    /// The digit key pressed on a numeric pad.
    /// </summary>
    public class DigitPressedEventArgs : EventArgs
    {
        public DigitPressedEventArgs(byte digit)
        {
            Digit = digit;
        }

        public byte Digit { get; }
    }
}
