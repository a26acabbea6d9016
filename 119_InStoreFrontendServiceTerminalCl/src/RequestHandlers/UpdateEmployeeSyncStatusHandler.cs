/*
 * Reports an employee sync status with a PUT to employees/syncStatus under the location. Replies
 * are handled entirely by the VoidRequestHandler base.
 */
using Pos.InStoreClientService.Message;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class UpdateEmployeeSyncStatusHandler : VoidRequestHandler<UpdateEmployeeSyncStatusRequest>
    {
        public UpdateEmployeeSyncStatusHandler(TerminalRequestHandlerArgs<UpdateEmployeeSyncStatusRequest> args) : base(args, Method.PUT) { }

        protected override object GetBody()
        {
            // The anonymous object takes its property names from the copied members, so the body
            // uses EntityId, Completed and the other names just as the request has them.
            return new
            {
                Request.EntityId,
                Request.Completed,
                Request.MessageType,
                Request.Started,
                Request.Status,
                Request.ValidationError,
                Request.ValidationProperties,
                Request.CorrelationId
            };
        }

        protected override string GetResource()
        {
            return GetLocationResource($"employees/syncStatus");
        }
    }
}
