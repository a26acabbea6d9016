/*
 * Fetches the location's employee snapshot, optionally only if it has changed since a given time.
 * CreateRestRequest adds an If-Modified-Since header when the request has that time.
 * GetResultFromResponse orders the employees and jobs by id and maps the snapshot into the reply
 * type. Any failing status is returned as an error response carrying the HTTP status, so this
 * handler does not throw for it.
 */
using System.Linq;
using InStoreFrontendService.Client.RequestHandlers;
using Pos.InStoreClientService.Message;
using Pos.InStoreClientService.Message.Generic;
using Pos.InStoreClientService.Message.Interfaces;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class GetEmployeeSnapshotHandler : TerminalRequestHandler<GetEmployeeSnapshotRequest, IResponse<GetEmployeeSnapshotReply>>
    {
        public GetEmployeeSnapshotHandler(TerminalRequestHandlerArgs<GetEmployeeSnapshotRequest> args) : base(args, Method.GET)
        {
        }

        protected override string GetResource()
        {
            return GetLocationResource("employees/snapshot");
        }

        protected override IRestRequest CreateRestRequest()
        {
            // The base request is built first, and the conditional header is added on top of it.
            IRestRequest insClientRequest = base.CreateRestRequest();
            if (Request.IfModifiedSince != null)
            {
                // The "u" standard format writes the universal sortable pattern yyyy-MM-dd
                // HH:mm:ssZ.
                string ifModifiedSinceValue = Request.IfModifiedSince.Value.ToString("u");
                insClientRequest.AddHeader("If-Modified-Since", ifModifiedSinceValue);
            }

            return insClientRequest;
        }

        protected override IResponse<GetEmployeeSnapshotReply> GetResultFromResponse(IRestResponse response)
        {
            var wsEmployeeSnapshot = GetReply<Syrator.InStoreFrontendService.Contracts.EmployeeData.EmployeeSnapshot>(response);
            if (wsEmployeeSnapshot != null)
            {
                // The null-conditional keeps a missing collection null rather than throwing; a
                // present one is re-ordered ascending by Id.
                wsEmployeeSnapshot.Employees = wsEmployeeSnapshot.Employees?.OrderBy(e => e.Id);
                wsEmployeeSnapshot.Jobs = wsEmployeeSnapshot.Jobs?.OrderBy(j => j.Id);
            }

            // The sorted service snapshot is mapped to GetEmployeeSnapshotReply and wrapped in a
            // successful response.
            return new Response<GetEmployeeSnapshotReply>(Mapper.Map<GetEmployeeSnapshotReply>(wsEmployeeSnapshot));
        }

        protected override IResponse<GetEmployeeSnapshotReply> ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            if (!isSuccessResult)
            {
                // fail quietly
                return new Response<GetEmployeeSnapshotReply>(restResponse.StatusCode, "");
            }
            return base.ProcessResponse(restResponse, isSuccessResult);
        }
    }
}
