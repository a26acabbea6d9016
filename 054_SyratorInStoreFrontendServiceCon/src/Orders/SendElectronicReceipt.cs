/*
 * Carries one order as an XML string and nothing else.
 */
namespace Syrator.InStoreFrontendService.Contracts.Orders
{
    public class SendElectronicReceipt
    {
        public string OrderXml { get; set; }
    }
}
