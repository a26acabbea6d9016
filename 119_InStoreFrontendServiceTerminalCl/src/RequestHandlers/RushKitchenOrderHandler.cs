using Pos.InStoreClientService.Message;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    /// <summary>
    /// Moves an order to a new position in the kitchen sequence.
    /// </summary>
    public class RushKitchenOrderHandler : VoidRequestHandler<RushKitchenOrderRequest>
    {
        public RushKitchenOrderHandler(TerminalRequestHandlerArgs<RushKitchenOrderRequest> args)
            : base(args, Method.POST)
        {
        }

        protected override object GetBody() => new { Request.NewPosition };

        protected override string GetResource() => GetLocationResource($"orders/{Request.OrderId}/rush");
    }
}
