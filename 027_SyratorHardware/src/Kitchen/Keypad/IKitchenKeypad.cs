/*
 * Disposable kitchen keypad that is started, stopped, and reports presses through KeyPressed.
 */
using System;

namespace Syrator.Hardware.Kitchen.Keypad
{
    public interface IKitchenKeypad : IDisposable
    {
        void Initialize();

        void Terminate();

        event EventHandler<SerialKitchenKeypadEventArgs> KeyPressed;
    }
}
