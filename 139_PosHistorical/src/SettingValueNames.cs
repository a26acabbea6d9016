/*
 * Turns shift edit reasons and break types into display text, using the Unknown text when the
 * value is null.
 */
namespace Pos.Historical
{
    public class SettingValueNames
    {
        public static string Unknown = "Unknown";
        public static string Empty = "";

        /// <summary>
        /// Returns the object's Name, or Unknown for null.
        /// </summary>
        public static string PrettifySettingValue(ShiftEditReason shiftEditReason)
        {
            return shiftEditReason != null ? shiftEditReason.Name : Unknown;
        }

        public static string PrettifySettingValue(ShiftBreakType shiftBreakType)
        {
            return shiftBreakType != null ? shiftBreakType.Name : Unknown;
        }
    }
}
