/*
 * Request and reply pair: the request carries terminal and employee ids with the response as a
 * string, and the reply holds only a result status.
 */
namespace Syrator.InStoreFrontendService.Contracts.Settings
{
    public class SubmitLocationPublishPackageResponseReply
    {
        public ResultStatus ResultStatus { get; set; }
    }

    public class SubmitLocationPublishPackageResponseRequest
    {
        public int TerminalId { get; set; }

        public int EmployeeId { get; set; }

        public string LocationPublishPackageResponse { get; set; }
    }
}
