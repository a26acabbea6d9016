/*
 * Message that wraps one MaintenanceServiceErrorMessage contract with the location id; the wrapped
 * object is null unless assigned.
 */
using System;
using Syrator.InStoreFrontendService.Contracts.Terminals;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class ReportMaintenanceServiceErrorCommand
    {
        public Guid LocationId { get; set; }
        public MaintenanceServiceErrorMessage MaintenanceServiceErrorMessage { get; set; }
    }
}
