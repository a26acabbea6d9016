/*
 * Posts the request's customer, mapped to the Customer contract, to the location's customers
 * resource. The base handler deals with the response.
 */
using Syrator.InStoreFrontendService.Contracts.Customers;
using InStoreFrontendService.TerminalClient.Services;
using Pos.InStoreClientService.Message;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class UpdateCustomerHandler : VoidRequestHandler<UpdateCustomerRequest>
    {
        public UpdateCustomerHandler(TerminalRequestHandlerArgs<UpdateCustomerRequest> args)
            : base(args, Method.POST)
        {
        }

        protected override object GetBody()
        {
            // Only Request.Customer is mapped, not the enclosing request.
            return Mapper.Map<Customer>(Request.Customer);
        }

        protected override string GetResource()
        {
            return GetLocationResource("customers");
        }
    }
}
