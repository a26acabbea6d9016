/*
 * Query for the journal entries of one location and business date, listing per-source sequence
 * counts.
 */
using System;
using System.Collections.Generic;
using Syrator.InStoreFrontendService.Contracts.State;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class GetJournalEntriesRequest
    {
        public DateTime BusinessDate { get; set; }

        public Guid LocationId { get; set; }
        
        /// <summary>
        /// Starts as an empty list, so Add works without a null check.
        /// </summary>
        public List<StateSourceSequenceCount> Sequences { get; set; } = new List<StateSourceSequenceCount>();
    }
}
