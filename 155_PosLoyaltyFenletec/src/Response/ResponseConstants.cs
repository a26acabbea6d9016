/*
 * Lowercase status strings; being public consts, callers in other assemblies keep the old values
 * until they are rebuilt.
 */
namespace Pos.Loyalty.Fenletec.Response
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
