using System.Globalization;
using System.Resources;

namespace IxriNor.Properties
{
    /// <summary>
    /// The test cards of the simulator (CardDetailsByType.resx).
    /// </summary>
    internal static class CardDetailsByType
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager =>
            resourceManager ?? (resourceManager = new ResourceManager("IxriNor.Properties.CardDetailsByType", typeof(CardDetailsByType).Assembly));

        internal static CultureInfo Culture { get; set; }

        internal static string CreditDebitCard => ResourceManager.GetString("CreditDebitCard", Culture);

        internal static string GiftCard => ResourceManager.GetString("GiftCard", Culture);
    }
}
