/*
 * An order's XML text paired with an email template id.
 */
namespace Syrator.InStoreFrontendService.Contracts.Orders
{
    public class SendOrderBumpEmail
    {
        public int KitchenQueueEmailTemplateId { get; set; }

        public string OrderXml { get; set; }
    }
}
