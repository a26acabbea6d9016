/*
 * Posts an add-future-date-order command to the frontend service at a location-scoped path, with
 * the command mapped to the AddFutureDateOrder contract as the body. ProcessResponse first parses
 * the response content into the inherited ResponseEnvelope, so every exception message it raises
 * can include the service's reply.
 */
using System.Net;
using InStoreFrontendService.Client.RequestHandlers;
using Method = RestSharp.Method;

namespace InStoreFrontendService.TerminalClient.RequestHandlers;

public class AddFutureDateOrderCommandHandler :
  VoidRequestHandler<Syrator.InStoreFrontendService.ClientService.Messages.AddFutureDateOrderCommand>
{
  public AddFutureDateOrderCommandHandler(
    TerminalRequestHandlerArgs<Syrator.InStoreFrontendService.ClientService.Messages.AddFutureDateOrderCommand> args)
    : base(args, Method.POST)
  {
  }

  protected override string GetResource()
  {
    return GetLocationResource("futureDateOrders/addFutureDateOrder");
  }

  protected override object GetBody()
  {
    // The route carries no ids, so all order data reaches the service through this mapped body.
    return Mapper.Map<Syrator.InStoreFrontendService.Contracts.Orders.AddFutureDateOrder>(Request);
  }

  protected override Void ProcessResponse(RestSharp.IRestResponse restResponse, bool isSuccessResult)
  {
    ResponseEnvelope = ParseResponseContent(restResponse.Content);

    // Each listed status throws through CreateException with its own message prefix.
    switch (restResponse.StatusCode)
    {
      case HttpStatusCode.OK:
      case HttpStatusCode.BadRequest:
        throw CreateException(string.Format("Bad request: {0}", ResponseEnvelope));

      case HttpStatusCode.InternalServerError:
        throw CreateException(string.Format("Add Future Date Order failed: {0}", ResponseEnvelope));

      case HttpStatusCode.Forbidden:
        throw CreateException(string.Format("Forbidden: {0}", ResponseEnvelope));

      case HttpStatusCode.NotFound:
        throw CreateException(string.Format("Resource not found: {0}", ResponseEnvelope));

      case HttpStatusCode.Conflict:
        throw CreateException(string.Format("Request has conflicts: {0}", ResponseEnvelope));
    }

    // Statuses with no case of their own end here, still reporting the parsed envelope.
    throw CreateException(string.Format("Unrecognized error response: {0}", ResponseEnvelope));
  }
}
