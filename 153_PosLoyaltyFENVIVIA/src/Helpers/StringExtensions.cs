/*
 * Extension form of string.IsNullOrEmpty, callable even on a null string reference.
 */
namespace Pos.Loyalty.FENVIVIA.Helpers
{
    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }
}
