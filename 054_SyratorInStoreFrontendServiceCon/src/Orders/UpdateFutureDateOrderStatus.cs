/*
 * Status string and timestamp only, without the order XML that UpdateFutureDateOrder carries.
 */
namespace Syrator.InStoreFrontendService.Contracts.Orders
{
    using System;

    public class UpdateFutureDateOrderStatus
    {
        public string Status { get; set; }

        public DateTimeOffset Timestamp { get; set; }
    }
}
