/*
 * Carries journal rows for one location and an optional group; the row list stays null until
 * assigned.
 */
using System;
using System.Collections.Generic;

namespace Syrator.InStoreFrontendService.Contracts.Journal
{
    public class SendJournalEventsCommand
    {
        public Guid? GroupId { get; set; }

        public Guid LocationId { get; set; }

        public List<JournalRow> JournalRows { get; set; }
    }
}
