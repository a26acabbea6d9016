/*
 * Carries the party removed from the wait list, which must not be null, along with the time of the
 * event.
 */
using System;
using Pos.Utilities;

namespace Pos.State.Processing
{
    public class PartyRemovedFromWaitListEventArgs : EventArgs
    {
        public DateTime EventTime { get; }

        public Party Party { get; }

        public PartyRemovedFromWaitListEventArgs(DateTime businessDate, Party party, DateTime eventTime)
        {
            this.Party = Guard.ArgumentNotNull(party, nameof(party));
            this.EventTime = eventTime;
        }
    }
}
