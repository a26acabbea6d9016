/*
 * Message that pairs a location id with a business date.
 */
using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class ProcessEndOfDayCommand
    {
        public DateTime BusinessDate { get; set; }
        public Guid LocationId { get; set; }
    }
}
