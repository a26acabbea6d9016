/*
 * Carries the character decoded from one received keypad byte to KeyPressed handlers.
 */
using System;

namespace Syrator.Hardware.Kitchen.Keypad
{
    public class SerialKitchenKeypadEventArgs : EventArgs
    {
        private readonly char _keyCode;

        public char KeyCode => _keyCode;

        internal SerialKitchenKeypadEventArgs(char keyCode)
        {
            _keyCode = keyCode;
        }
    }
}
