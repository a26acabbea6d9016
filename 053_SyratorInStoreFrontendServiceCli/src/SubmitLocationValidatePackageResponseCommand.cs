/*
 * Same shape as the publish variant, except that the string field holds the validate-package
 * response.
 */
using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class SubmitLocationValidatePackageResponseCommand
    {
        public int EmployeeId { get; set; }
        public Guid LocationId { get; set; }
        public string LocationValidatePackageResponse { get; set; }
        public int TerminalId { get; set; }
    }
}
