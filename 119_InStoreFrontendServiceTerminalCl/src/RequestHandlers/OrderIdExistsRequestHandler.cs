/*
 * Checks by a GET to the location's orders/orderIdExists endpoint whether an order id exists. The
 * boolean found in the response envelope's Data is wrapped in an OrderIdExistsReply.
 */
using Syrator.InStoreFrontendService.Contracts.Orders;
using Pos.InStoreClientService.Message;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class OrderIdExistsRequestHandler : TerminalRequestHandler<OrderIdExistsRequest, OrderIdExistsReply>
    {
        public OrderIdExistsRequestHandler(TerminalRequestHandlerArgs<OrderIdExistsRequest> args)
            : base(args, Method.GET) { }

        protected override string GetResource() => GetLocationResource("orders/orderIdExists");

        protected override OrderIdExistsReply GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);
            // The explicit cast uses Newtonsoft's JToken conversion, which throws if Data cannot
            // be converted to bool.
            return new OrderIdExistsReply((bool)ResponseEnvelope.Data);
        }
    }
}
