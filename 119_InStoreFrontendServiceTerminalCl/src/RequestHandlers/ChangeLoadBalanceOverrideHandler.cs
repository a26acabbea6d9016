/*
 * Sends a PUT whose JSON body holds only the override id and HasEndTime. The kitchen queue id goes
 * into the path under the location resource instead.
 */
using Pos.InStoreClientService.Message;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    /// <summary>
    /// Sets the load balance override of a kitchen queue.
    /// </summary>
    public class ChangeLoadBalanceOverrideHandler : VoidRequestHandler<ChangeLoadBalanceOverrideRequest>
    {
        public ChangeLoadBalanceOverrideHandler(TerminalRequestHandlerArgs<ChangeLoadBalanceOverrideRequest> args)
            : base(args, Method.PUT)
        {
        }

        /// <summary>
        /// The anonymous type's property names become the body's field names, so renaming these
        /// Request members changes the body that is sent.
        /// </summary>
        protected override object GetBody() => new { Request.LoadBalanceOverrideId, Request.HasEndTime };

        protected override string GetResource() => GetLocationResource($"kitchenQueues/{Request.KitchenQueueId}/loadBalanceOverride");
    }
}
