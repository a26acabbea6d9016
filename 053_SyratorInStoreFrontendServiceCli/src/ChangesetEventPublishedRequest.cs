/*
 * Message that gives a location, a business date, an integer sequence number and journal data as a
 * string, with no validation of any field.
 */
using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class ChangesetEventPublishedRequest
    {
        public Guid LocationId { get; set; }
        public DateTime BusinessDate { get; set; }
        public int Sequence { get; set; }
        public string JournalData { get; set; }
    }
}
