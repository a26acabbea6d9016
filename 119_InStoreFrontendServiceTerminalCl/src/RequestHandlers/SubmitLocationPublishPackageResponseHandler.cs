/*
 * Posts an employee's and terminal's response to a publish package to the location's
 * changesets/submitPublishPackageResponse endpoint. The package response object is serialized to a
 * JSON string and carried as one string field of the contract body. The reply is reduced to a
 * success or failure status taken from the HTTP code.
 */
using System.Net;
using ChangesetService.Contracts.ChangesetPackage;
using Newtonsoft.Json;
using Pos.InStoreClientService.Message;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class SubmitLocationPublishPackageResponseHandler : TerminalRequestHandler<SubmitLocationPublishPackageResponseRequest, SubmitLocationPublishPackageResponseReply>
    {
        public SubmitLocationPublishPackageResponseHandler(TerminalRequestHandlerArgs<SubmitLocationPublishPackageResponseRequest> args)
          : base(args, Method.POST)
        {
        }

        protected override object GetBody()
        {
            return new Syrator.InStoreFrontendService.Contracts.Settings.SubmitLocationPublishPackageResponseRequest
            {
                EmployeeId = Request.EmployeeId,
                LocationPublishPackageResponse = JsonConvert.SerializeObject(Request.LocationPublishPackageResponse),
                TerminalId = Request.TerminalId
            };
        }

        protected override string GetResource()
        {
            return GetLocationResource("changesets/submitPublishPackageResponse");
        }

        protected override SubmitLocationPublishPackageResponseReply GetResultFromResponse(IRestResponse response)
        {
            // Only an exact 200 counts as success. Any other code, including 201 or 204, gives
            // Failure, and the body is never read.
            return new SubmitLocationPublishPackageResponseReply(
                response.StatusCode.Equals(HttpStatusCode.OK)
                    ? ResultStatus.Success
                    : ResultStatus.Failure);
        }
    }
}
