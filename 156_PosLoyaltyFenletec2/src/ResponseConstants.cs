/*
 * Lowercase status strings for Fenletec results: success, processing and refunded, plus the
 * unable-to-process and unable-to-refund outcomes.
 */
namespace Pos.Loyalty.Fenletec2
{
    public static class ResponseConstants
    {
        public const string Success = "success";
        public const string UnableToProcess = "unable_to_process";
        public const string UnableToRefund = "unable_to_refund";
        public const string Refunded = "refunded";
        public const string Processing = "processing";
    }
}
