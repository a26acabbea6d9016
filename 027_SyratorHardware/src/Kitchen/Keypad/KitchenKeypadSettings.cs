/*
 * Keypad settings read by the factory: the keypad type and the serial line parameters.
 */
using System.IO.Ports;

namespace Syrator.Hardware.Kitchen.Keypad
{
    public class KitchenKeypadSettings
    {
        public int BaudRate { get; set; }
        /// <summary>
        /// The number only; the keypad turns 3 into the port name COM3.
        /// </summary>
        public int ComPort { get; set; }
        public Parity Parity { get; set; }
        public KitchenKeypadType Type { get; set; }
    }
}
