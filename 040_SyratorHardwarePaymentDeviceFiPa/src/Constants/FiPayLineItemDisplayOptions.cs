/*
 * Display option strings for the prompt and header of order-detail lines.
 */
namespace Syrator.Hardware.PaymentDevice.FiPay.Constants
{
    public static class FiPayLineItemDisplayOptions
    {
        public const string Prompt = "Prompt";

        public const string Header = "";
    }
}
