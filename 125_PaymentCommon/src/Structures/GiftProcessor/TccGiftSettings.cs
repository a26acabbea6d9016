/*
 * Holds one Tcc gift setting, the PrintReceiptLines flag.
 */
namespace Payment.Common.Structures.GiftProcessor
{
    public class TccGiftSettings
    {
        public bool PrintReceiptLines { get; set; }
    }
}
