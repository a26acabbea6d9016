/*
 * Order XML with a status string and a timestamp; the status is free text.
 */
namespace Syrator.InStoreFrontendService.Contracts.Orders
{
    using System;

    public class UpdateFutureDateOrder
    {
        public string Status { get; set; }

        public string OrderXml { get; set; }

        public DateTimeOffset Timestamp { get; set; }
    }
}
