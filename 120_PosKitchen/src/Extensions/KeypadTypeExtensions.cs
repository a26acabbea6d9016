/*
 * Converts keypad types in both directions: from the stored POS value to the kitchen keypad enum,
 * and from that enum to the settings keypad enum.
 */
using System.ComponentModel;
using Syrator.Hardware.Kitchen.Keypad;
using Pos.Kitchen.Interfaces.Enums;

namespace Pos.Kitchen.Extensions
{
    public static class KeypadTypeExtensions
    {
        /// <summary>
        /// Any stored type other than Keyboard or Serial maps to None.
        /// </summary>
        public static KeypadType ToKitchenKeyPadType(this Pos.KeypadType currentType)
        {
            switch (currentType)
            {
                case Pos.KeypadType.Keyboard:
                    return KeypadType.Keyboard;

                case Pos.KeypadType.Serial:
                    return KeypadType.Serial;

                default:
                    return KeypadType.None;
            }
        }

        public static KitchenKeypadType ToSettingsKeypadType(
            this KeypadType type)
        {
            // Only Keyboard and Serial have a settings counterpart. None or any other value
            // throws, so a None produced by ToKitchenKeyPadType cannot be converted back.
            switch (type)
            {
                case KeypadType.Keyboard:
                    return KitchenKeypadType.Keyboard;

                case KeypadType.Serial:
                    return KitchenKeypadType.Serial;

                default:
                    throw new InvalidEnumArgumentException("KeypadType unsupported or unknown type");
            }
        }
    }
}
