/*
 * Searches customers by free text with a row limit and gathers the mapped POS customers into a
 * CustomerDictionary.
 */
namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    using System.Collections.Generic;
    using System.Linq;
    using Syrator.InStoreFrontendService.Contracts.Customers;
    using Client;
    using Newtonsoft.Json;
    using Pos;
    using Pos.InStoreClientService.Message;
    using RestSharp;

    public class LookupCustomerHandler : TerminalRequestHandler<LookupCustomerRequest, LookupCustomerReply>
    {
        public LookupCustomerHandler(TerminalRequestHandlerArgs<LookupCustomerRequest> args) : base(args, Method.GET) { }

        protected override string GetResource()
        {
            // The search text is escaped, and the interpolation turns a null into an empty string;
            // RowCount goes in as its plain number.
            string resource = $"customers?searchtext={System.Uri.EscapeDataString($"{Request.SearchString}")}&rowCount={Request.RowCount}";
            return GetLocationResource(resource);
        }

        protected override LookupCustomerReply GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);
            // The list must be present, because Select needs a non-null sequence; an empty list
            // gives an empty dictionary.
            return new LookupCustomerReply(new CustomerDictionary(ResponseEnvelope.Data.ToObject<List<Syrator.InStoreFrontendService.Contracts.Customers.Customer>>().
                Select(x => Mapper.Map<Pos.Customer>(x))));
        }
    }
}
