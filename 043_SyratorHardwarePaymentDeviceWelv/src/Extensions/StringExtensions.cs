/*
 * Centres text in a fixed width by padding it on both sides. Text that is blank or whitespace
 * gives an empty string.
 */
namespace Syrator.Hardware.PaymentDevice.WelvaVio.Extensions
{
    public static class StringExtensions
    {
        internal static string PadCenter(this string str, int totalWidth, char paddingChar = ' ')
        {
            if (string.IsNullOrWhiteSpace(str))
                return string.Empty;

            // For "ABC" at width 10: (10-3)/2+3 = 6, which gives 3 pad characters on the left and
            // 4 on the right, so an odd leftover goes right. Text longer than the width is
            // returned unchanged.
            var strLength = ((totalWidth - str.Length) / 2) + str.Length;

            return str.PadLeft(strLength, paddingChar).PadRight(totalWidth, paddingChar);
        }
    }
}
