/*
 * Message with a location, an order id and the order XML, plus an integer id that selects a
 * kitchen-queue email template.
 */
using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class SendOrderBumpEmailCommand
    {
        public int KitchenQueueEmailTemplateId { get; set; } 
        public Guid LocationId { get; set; }
        public long OrderId { get; set; }
        public string OrderXml { get; set; }
    }
}
