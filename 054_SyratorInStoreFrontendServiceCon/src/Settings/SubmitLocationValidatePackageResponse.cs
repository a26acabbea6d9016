/*
 * Same request and reply shape as the publish pair, but the request's string field holds the
 * validate package response.
 */
namespace Syrator.InStoreFrontendService.Contracts.Settings
{
    public class SubmitLocationValidatePackageResponseRequest
    {
        public int TerminalId { get; set; }

        public int EmployeeId { get; set; }

        public string LocationValidatePackageResponse { get; set; }
    }

    public class SubmitLocationValidatePackageResponseReply
    {
        public ResultStatus ResultStatus { get; set; }
    }
}
