/*
 * Returns the gift card processor's user-facing message strings, looked up by property name
 * through one shared ResourceManager on the embedded resource set for the current UI culture.
 */
namespace Syrator.Gift.Valutec.Properties
{
    /// <summary>
    /// The processor's user messages, from Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static readonly System.Resources.ResourceManager ResourceManager =
            new System.Resources.ResourceManager("Syrator.Gift.Valutec.Properties.Resources", typeof(Resources).Assembly);

        internal static string AuthorizedAmountZeroDollars => ResourceManager.GetString(nameof(AuthorizedAmountZeroDollars));
    }
}
