/*
 * Asks for the journal events of one location and business date, with an optional group id.
 */
using System;

namespace Syrator.InStoreFrontendService.Contracts.Journal
{
    public class GetFullEventsRequest
    {
        public GetFullEventsRequest()
        {
        }

        public Guid? GroupId { get; set; }

        public Guid LocationId { get; set; }

        public DateTime BusinessDate { get; set; }
    }
}
