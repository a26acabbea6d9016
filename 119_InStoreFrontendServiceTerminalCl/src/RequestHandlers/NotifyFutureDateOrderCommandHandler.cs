/*
 * Posts a notify-future-date-order command to the frontend service at a fixed location-scoped
 * path, sending the command mapped to the NotifyFutureDateOrder contract. ProcessResponse parses
 * the reply into ResponseEnvelope before switching on the status code, so the parsed reply appears
 * in whichever exception is raised.
 */
using System.Net;
using InStoreFrontendService.Client.RequestHandlers;
using Method = RestSharp.Method;

namespace InStoreFrontendService.TerminalClient.RequestHandlers;

public class NotifyFutureDateOrderCommandHandler :
  VoidRequestHandler<Syrator.InStoreFrontendService.ClientService.Messages.NotifyFutureDateOrderCommand>
{
  public NotifyFutureDateOrderCommandHandler(
    TerminalRequestHandlerArgs<Syrator.InStoreFrontendService.ClientService.Messages.NotifyFutureDateOrderCommand> args)
    : base(args, Method.POST)
  {
  }

  protected override string GetResource()
  {
    return GetLocationResource("futureDateOrders/notifyFutureDateOrder");
  }

  protected override object GetBody()
  {
    // No id appears in the route, so everything the service needs comes from this mapped body.
    return Mapper.Map<Syrator.InStoreFrontendService.Contracts.Orders.NotifyFutureDateOrder>(Request);
  }

  protected override Void ProcessResponse(RestSharp.IRestResponse restResponse, bool isSuccessResult)
  {
    ResponseEnvelope = ParseResponseContent(restResponse.Content);

    switch (restResponse.StatusCode)
    {
      case HttpStatusCode.OK:
      case HttpStatusCode.BadRequest:
        throw CreateException(string.Format("Bad request: {0}", ResponseEnvelope));

      case HttpStatusCode.InternalServerError:
        throw CreateException(string.Format("Notify future date order failed: {0}", ResponseEnvelope));

      case HttpStatusCode.Forbidden:
        throw CreateException(string.Format("Forbidden: {0}", ResponseEnvelope));

      case HttpStatusCode.NotFound:
        throw CreateException(string.Format("Resource not found: {0}", ResponseEnvelope));

      // 409 gets its own message here, as it does in the add and update handlers for future date
      // orders.
      case HttpStatusCode.Conflict:
        throw CreateException(string.Format("Request has conflicts: {0}", ResponseEnvelope));
    }

    // Remaining statuses reach this catch-all message.
    throw CreateException(string.Format("Unrecognized error response: {0}", ResponseEnvelope));
  }
}
