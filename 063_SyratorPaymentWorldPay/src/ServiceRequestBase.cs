/*
 * Holds the identity fields common to service requests and renders them as a form body. Because
 * ServiceType and CreateNameValuePairs are virtual, ToString picks up a derived type's overrides.
 */
namespace Syrator.Payment.WorldPay
{
    public class ServiceRequestBase
    {
        public string ApplicationType { get; set; }
        public string StoreId { get; set; }
        public string MerchantId { get; set; }
        public string TerminalId { get; set; }

        public virtual string ServiceType { get; set; }

        public virtual NameValuePairs CreateNameValuePairs()
        {
            // The pairs are emitted in this fixed order: SvcType, AppType, StoreId, MerchantId,
            // TerminalId.
            return new NameValuePairs { { "SvcType", ServiceType }, { "AppType", ApplicationType }, { "StoreId", StoreId }, { "MerchantId", MerchantId }, { "TerminalId", TerminalId } };
        }

        public override string ToString()
        {
            return CreateNameValuePairs().ToString();
        }
    }
}
