using System.Globalization;
using System.Resources;

namespace Payment.Contactless.Core.Resources
{
    /// <summary>
    /// Why an order can't be sent for contactless payment (Messages.resx beside this file).
    /// </summary>
    public static class Messages
    {
        public static ResourceManager ResourceManager { get; } =
            new ResourceManager("Payment.Contactless.Core.Resources.Messages", typeof(Messages).Assembly);

        public static CultureInfo Culture { get; set; }

        public static string Contactless_EmptyOrderError => ResourceManager.GetString("Contactless_EmptyOrderError", Culture);

        public static string Contactless_FutureOrderError => ResourceManager.GetString("Contactless_FutureOrderError", Culture);

        public static string Contactless_NewOrderError => ResourceManager.GetString("Contactless_NewOrderError", Culture);

        public static string Contactless_PaymentNotExist => ResourceManager.GetString("Contactless_PaymentNotExist", Culture);

        public static string Contactless_RefundOrderError => ResourceManager.GetString("Contactless_RefundOrderError", Culture);

        public static string Contactless_ZeroBalanceError => ResourceManager.GetString("Contactless_ZeroBalanceError", Culture);
    }
}
