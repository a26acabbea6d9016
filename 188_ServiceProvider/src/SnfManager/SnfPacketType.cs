/*
 * Each packet type name is a string constant whose value is spelled exactly like its identifier,
 * so the text seen in a heartbeat and the name used in code agree. Being const, the values are
 * copied into any assembly that uses them, so changing one means rebuilding those assemblies.
 */
namespace ServiceProvider.SnfManager
{
    /// <summary>
    /// Packet types a terminal names in its heartbeat while it works off stored transactions;
    /// the SDK only logs them (SnfDbHandler.GetPacketTypeName).
    /// </summary>
    public static class SnfPacketType
    {
        /// <summary>
        /// Most kinds come as a family of four: a base name plus Status, Delete and Logging forms,
        /// for example OfflineRefund, OfflineRefundStatus, OfflineRefundDelete and
        /// OfflineRefundLogging. The Aes family logs as OfflineSaleLogging. The signature family
        /// pairs OfflineSignature with OfflineSignStatus and OfflineSignLogging. The reversal
        /// family's base is OfflineReversalAes.
        /// </summary>
        public const string OfflineAes = "OfflineAes";
        public const string OfflineAesStatus = "OfflineAesStatus";
        public const string OfflineAesDelete = "OfflineAesDelete";
        public const string OfflineSaleLogging = "OfflineSaleLogging";
        public const string OfflineSignature = "OfflineSignature";
        public const string OfflineSignStatus = "OfflineSignStatus";
        public const string OfflineSignatureDelete = "OfflineSignatureDelete";
        public const string OfflineSignLogging = "OfflineSignLogging";
        public const string OfflineReversalAes = "OfflineReversalAes";
        public const string OfflineReversalStatus = "OfflineReversalStatus";
        public const string OfflineReversalDelete = "OfflineReversalDelete";
        public const string OfflineReversalLogging = "OfflineReversalLogging";
        public const string OfflineRefund = "OfflineRefund";
        public const string OfflineRefundStatus = "OfflineRefundStatus";
        public const string OfflineRefundDelete = "OfflineRefundDelete";
        public const string OfflineRefundLogging = "OfflineRefundLogging";
        public const string OfflineVoid = "OfflineVoid";
        public const string OfflineVoidStatus = "OfflineVoidStatus";
        public const string OfflineVoidDelete = "OfflineVoidDelete";
        public const string OfflineVoidLogging = "OfflineVoidLogging";
        /// <summary>
        /// OfflineSurvey and OfflineSetConfig stand alone, with no status, delete or logging forms.
        /// </summary>
        public const string OfflineSurvey = "OfflineSurvey";
        public const string OfflineSetConfig = "OfflineSetConfig";
        public const string OfflineSettlement = "OfflineSettlement";
        public const string OfflineSettlementStatus = "OfflineSettlementStatus";
        public const string OfflineSettlementDelete = "OfflineSettlementDelete";
        public const string OfflineSettlementLogging = "OfflineSettlementLogging";
    }
}
