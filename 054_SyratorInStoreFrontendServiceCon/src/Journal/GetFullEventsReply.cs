/*
 * Reply holding journal rows that can be set only through the constructor; the empty constructor
 * leaves Events null.
 */
namespace Syrator.InStoreFrontendService.Contracts.Journal
{
    using System.Collections.Generic;

    public class GetFullEventsReply
    {
        private List<JournalRow> _events;

        public GetFullEventsReply()
        {
        }

        public GetFullEventsReply(List<JournalRow> events)
        {
            // Keeps the caller's list itself, so later changes to that list show through Events.
            _events = events;
        }

        public List<JournalRow> Events
        {
            get { return _events; }
        }
    }
}
