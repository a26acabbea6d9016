using System.Text;

namespace Syrator.Text
{
    public static class StringBuilderExtensions
    {
        /// <summary>
        /// Appends the value as a fixed-width field: right-justified, filled on the left with the
        /// fill character up to the length (as the 610 card data field is), or cut to the length
        /// when longer.
        /// </summary>
        public static StringBuilder AppendWithFill(this StringBuilder builder, string value, char fill, int length)
        {
            value = value ?? string.Empty;
            return builder.Append(value.Length > length ? value.Substring(0, length) : value.PadLeft(length, fill));
        }
    }
}
