/*
 * Updates the employee snapshot with a PUT to employees/snapshot, optionally for one business
 * date. The returned EmployeeSnapshot is mapped into the client reply, with employees and jobs
 * ordered by id.
 */
using System.Linq;
using Syrator.InStoreFrontendService.Contracts.EmployeeData;
using Pos.InStoreClientService.Message;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class UpdateEmployeeSnapshotHandler : TerminalRequestHandler<UpdateEmployeeSnapshotRequest, UpdateEmployeeSnapshotReply>
    {
        public UpdateEmployeeSnapshotHandler(TerminalRequestHandlerArgs<UpdateEmployeeSnapshotRequest> args)
            : base(args, Method.PUT) { }

        protected override string GetResource()
        {
            // With a date, the query is ?businessDate= followed by a four-digit year, two-digit
            // month and two-digit day joined by hyphens. Without a date, there is no query string.
            var businessDateQueryString = Request.BusinessDate.HasValue ? $"?businessDate={Request.BusinessDate.Value:yyyy-MM-dd}" : string.Empty;
            return GetLocationResource($"employees/snapshot{businessDateQueryString}");
        }

        protected override UpdateEmployeeSnapshotReply GetResultFromResponse(IRestResponse response)
        {
            var snapshot = GetReply<EmployeeSnapshot>(response);
            if (snapshot != null)
            {
                // OrderBy is deferred, so the sort runs when the sequence is enumerated, for
                // example by the mapper. The ?. operator leaves a null list null.
                snapshot.Employees = snapshot.Employees?.OrderBy(e => e.Id);
                snapshot.Jobs = snapshot.Jobs?.OrderBy(j => j.Id);
            }

            return Mapper.Map<UpdateEmployeeSnapshotReply>(snapshot);
        }
    }
}
