/*
 * Fixed defaults for receipt printing: line and padding widths, currency text, field labels,
 * per-type receipt switches, footer text and date and time formats. CreditCardPrintTransformation
 * reads the labels directly. It uses the two formats when a result has no date or time of its own.
 */
namespace Syrator.Hardware.PaymentDevice.WelvaVio.Print.Constants
{
    internal class DefaultPrintConfig
    {
        // Receipt print related configurations
        internal const int ReceiptWidth = 40;
        internal const int PaymentInfoPaddingWidth = 28;

        // Currency Settings
        internal const string Currency = "US";
        internal const string CurrencyName = "$";

        // CreditCardReceipt Keys
        internal const string EntryMethod = "ENTRY METHOD";
        internal const string Date = "DATE";
        internal const string Time = "TIME";
        internal const string TransId = "TRANS ID";
        internal const string Invoice = "INVOICE";
        internal const string BatchNo = "BATCH #";
        internal const string RefNo = "REF #";

        // Enable and Disable Transaction receipt print
        internal const bool EnableSaleTransactionReceipt = true;
        internal const bool EnableVoidTransactionReceipt = true;
        internal const bool EnableAdjustTransactionReceipt = true;
        internal const bool EnableRefundTransactionReceipt = true;

        //Footer message
        internal const string ThankYou = "THANK YOU";
        internal const string HaveNiceDay = "HAVE A NICE DAY!";

        //Date and Time format
        internal const string DateFormat = "MM/dd/yyyy";
        internal const string TimeFormat = "HH:mm:ss";
    }
}
