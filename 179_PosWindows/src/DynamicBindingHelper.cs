using System.Windows.Data;

namespace Pos.Windows
{
    /// <summary>
    /// Turns a label text that names a live value of the terminal, written in braces as a property
    /// path of the client ("{CurrentEmployee.FirstName}"), into a one-way binding to it.
    /// </summary>
    public static class DynamicBindingHelper
    {
        /// <summary>
        /// The binding the text names, or null for plain text.
        /// </summary>
        public static Binding CreateDynamicBinding(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }

            text = text.Trim();
            if (text.Length < 3 || text[0] != '{' || text[text.Length - 1] != '}')
            {
                return null;
            }

            return new Binding(text.Substring(1, text.Length - 2).Trim())
            {
                Source = PosWindowsClient.ClientInterface,
                Mode = BindingMode.OneWay,
            };
        }
    }
}
