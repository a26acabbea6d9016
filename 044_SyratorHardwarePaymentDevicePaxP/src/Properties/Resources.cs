using System.Globalization;
using System.Resources;

namespace Syrator.Hardware.PaymentDevice.PaxPosLink.Properties
{
    /// <summary>
    /// The strings of the PAX client's drafts (Resources.resx beside this file).
    /// </summary>
    internal static class Resources
    {
        internal static ResourceManager ResourceManager { get; } =
            new ResourceManager("Syrator.Hardware.PaymentDevice.PaxPosLink.Properties.Resources", typeof(Resources).Assembly);

        internal static CultureInfo Culture { get; set; }

        internal static string TransactionReceipt => ResourceManager.GetString("TransactionReceipt", Culture);
    }
}
