/*
 * Bare list of journal rows, null until assigned.
 */
namespace Syrator.InStoreFrontendService.Contracts.Journal
{
    using System.Collections.Generic;

    public class SendJournalEventsRequest
    {
        public List<JournalRow> JournalRows { get; set; }
    }
}
