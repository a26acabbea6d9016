/*
 * Builds a keypad from settings. Only the Serial type is supported; any other type throws
 * NotSupportedException.
 */
using System;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware.Kitchen.Keypad
{
    public class KitchenKeypadFactory
    {
        public static IKitchenKeypad Create(ILogger<SerialKitchenKeypad> logger, KitchenKeypadSettings settings)
        {
            IKitchenKeypad keypad;

            // The keypad is only constructed here and does not scan until its Initialize is
            // called.
            if (settings.Type == KitchenKeypadType.Serial)
                keypad = new SerialKitchenKeypad(settings.ComPort, settings.BaudRate, settings.Parity, logger);
            else
                throw new NotSupportedException();

            return keypad;
        }
    }
}
