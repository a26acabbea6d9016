using System.ComponentModel;
using Syrator.Hardware.Kitchen.Keypad;
using Pos.Kitchen.Interfaces.Enums;

namespace Pos.Kitchen.Extensions
{
    public static class KeypadTypeExtensions
    {
        /// <summary>
        /// Any stored type other than BTKeypad or RS232 maps to None.
        /// </summary>
        public static KeypadType ToKitchenKeyPadType(this Pos.State.DTO.KeypadType currentType)
        {
            switch (currentType)
            {
                case Pos.State.DTO.KeypadType.BTKeypad:
                    return KeypadType.BTKeypad;

                case Pos.State.DTO.KeypadType.RS232:
                    return KeypadType.RS232;

                default:
                    return KeypadType.None;
            }
        }

        /// <summary>
        /// The reverse mapping. None and unknown values throw instead of being mapped.
        /// </summary>
        public static KitchenKeypadType ToSettingsKeypadType(
            this KeypadType type)
        {
            switch (type)
            {
                case KeypadType.BTKeypad:
                    return KitchenKeypadType.Hid;

                case KeypadType.RS232:
                    return KitchenKeypadType.SerialDevice;

                default:
                    throw new InvalidEnumArgumentException("KeypadType unsupported or unknown type");
            }
        }
    }
}
