/*
 * Star-prefixed option strings: a BIN lookup flag, entry-mode flags for manual, swiped, inserted
 * and contactless cards, an EMV flag, and signature and no-signature flags.
 */
namespace Syrator.Hardware.PaymentDevice.FiPay.Constants
{
    public static class FiPayTransactionOptions
    {
        public const string BinLookUp = "*BINLOOKUP";

        public const string Manual = "*CEM_Manual";

        public const string Swiped = "*CEM_Swiped";

        public const string Insert = "*CEM_Insert";

        public const string Contactless = "*Contactless";

        public const string EMV = "*EMV";

        public const string Signature = "*Signature";

        public const string NoSignature = "*NoSignature";
    }
}
