/*
 * Kitchen keypad input kinds: a keyboard or a serial device.
 */
namespace Syrator.Hardware.Kitchen.Keypad
{
	public enum KitchenKeypadType
	{
		Keyboard,
		Serial
	}
}
