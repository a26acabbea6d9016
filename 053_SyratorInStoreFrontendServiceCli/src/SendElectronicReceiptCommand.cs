/*
 * Message with a location, a long order id and the order serialized as an XML string.
 */
using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class SendElectronicReceiptCommand
    {
        public Guid LocationId { get; set; }
        public long OrderId { get; set; }
        public string OrderXml { get; set; }
    }
}
