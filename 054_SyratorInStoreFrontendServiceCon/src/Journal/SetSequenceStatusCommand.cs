/*
 * Carries a list of sequence numbers and a list of statuses for one location and business date.
 */
using System;
using System.Collections.Generic;

namespace Syrator.InStoreFrontendService.Contracts.Journal
{
    public class SetSequenceStatusCommand
    {
        public Guid LocationId { get; set; }

        public DateTime BusinessDate { get; set; }

        public List<int> SequenceNumbers { get; set; }

        public List<int> Statuses { get; set; }
    }
}
