/*
 * Posts an employee's and terminal's response to a validate package to the location's
 * changesets/submitValidatePackageResponse endpoint. It works like the publish-package handler:
 * the package response travels as a JSON string inside the contract body, and the HTTP code alone
 * decides between success and failure in the reply.
 */
using System.Net;
using ChangesetService.Contracts.ChangesetPackage;
using Newtonsoft.Json;
using Pos.InStoreClientService.Message;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class SubmitLocationValidatePackageResponseHandler : TerminalRequestHandler<SubmitLocationValidatePackageResponseRequest, SubmitLocationValidatePackageResponseReply>
    {
        public SubmitLocationValidatePackageResponseHandler(TerminalRequestHandlerArgs<SubmitLocationValidatePackageResponseRequest> args)
          : base(args, Method.POST)
        {
        }

        protected override object GetBody()
        {
            return new Syrator.InStoreFrontendService.Contracts.Settings.SubmitLocationValidatePackageResponseRequest
            {
                EmployeeId = Request.EmployeeId,
                LocationValidatePackageResponse = JsonConvert.SerializeObject(Request.LocationValidatePackageResponse),
                TerminalId = Request.TerminalId
            };
        }

        protected override string GetResource()
        {
            return GetLocationResource("changesets/submitValidatePackageResponse");
        }

        protected override SubmitLocationValidatePackageResponseReply GetResultFromResponse(IRestResponse response)
        {
            // A 200 gives Success, and every other code gives Failure, whatever the response
            // content says.
            return new SubmitLocationValidatePackageResponseReply(
                response.StatusCode.Equals(HttpStatusCode.OK)
                    ? ResultStatus.Success
                    : ResultStatus.Failure);
        }
    }
}
