/*
 * Bundles the identifiers that tag one session or request (POS, app, corporate, thread, merchant,
 * store, terminal and session ids) as strings that start null.
 */
namespace ServiceManager.UtilityManager
{
    public class IdentityData
    {
        public string PosID { get; set; }

        public string BeltetraID { get; set; }

        public string AppID { get; set; }

        public string CorpID { get; set; }

        public string ThreadID { get; set; }

        public string MerchantIdentifier { get; set; }

        public string StoreId { get; set; }

        public string TerminalId { get; set; }

        public string SessionId { get; set; }
    } 
}
