/*
 * Fetches the location's future-date orders and rebuilds each one from its stored XML. A
 * successful envelope with an empty Data gives an empty Orders. Otherwise each item's OrderXml and
 * numeric status are passed to the state persister, and the results are keyed by order id.
 */
using System.Collections.Generic;
using System.Linq;
using Syrator.InStoreFrontendService.Contracts.Synchronization;
using InStoreFrontendService.Client.RequestHandlers;
using Pos.Exceptions;
using Pos.InStoreClientService.Message;
using Pos.State;
using Pos.State.Persistence;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class GetFutureDateOrdersHandler : TerminalRequestHandler<GetFutureDateOrdersRequest, Orders>
    {
        public GetFutureDateOrdersHandler(TerminalRequestHandlerArgs<GetFutureDateOrdersRequest> args) : base(args, Method.GET)
        {
        }

        protected override string GetResource()
        {
            return GetLocationResource("FutureDateOrders");
        }

        protected override Orders GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);

            // HasValues is false for an empty array, so no orders means an empty collection rather
            // than an error.
            if (ResponseEnvelope.Data.HasValues)
            {
                // The service status is cast onto the POS FutureDateOrderStatus enum; ToDictionary
                // throws if two rebuilt orders share an Id.
                return new Orders(ResponseEnvelope.Data.ToObject<List<FutureDateOrderData>>()
                    .Select(o => StatePersister.ReadFutureDateOrderFromXml(o.OrderXml, (Pos.State.Ordering.FutureDateOrderStatus)o.Status)).ToDictionary(o => o.Id, o => o));
            }
            return new Orders();
        }
    }
}
