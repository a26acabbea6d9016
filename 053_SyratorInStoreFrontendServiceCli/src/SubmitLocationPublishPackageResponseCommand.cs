/*
 * Message that submits a publish-package response as a string, tagged with employee, terminal and
 * location ids.
 */
using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class SubmitLocationPublishPackageResponseCommand
    {
        public int EmployeeId { get; set; }
        public Guid LocationId { get; set; }
        public string LocationPublishPackageResponse { get; set; }
        public int TerminalId { get; set; }
    }
}
