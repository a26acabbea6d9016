/*
 * Comp card settings read through the integration settings factory. Its connection fields are
 * copied into ConnectionProperties.
 */
namespace Pos.CompCard.Paytronix
{
    public class PaytronixSettings
    {
        public int? DefaultActivationItemId { get; set; }

        public int MerchantId { get; set; }
        
        public string Password { get; set; }

        public bool PrintMemberSummaryOnReceipt { get; set; }
        
        public string StoreCode { get; set; }

        public string Url { get; set; }

        public string Username { get; set; }
    }
}
