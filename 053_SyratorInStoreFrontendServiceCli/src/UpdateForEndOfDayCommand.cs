/*
 * Message that carries a business-date event as XML text, with employee, terminal and location
 * ids.
 */
using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class UpdateForEndOfDayCommand
    {
        public string BusinessDateEventXml { get; set; }
        public int EmployeeId { get; set; }
        public Guid LocationId { get; set; }
        public int TerminalId { get; set; }
    }
}
