/*
 * Updates a future date order with a PUT to a location-scoped path ending in the order's id,
 * sending the command mapped to the UpdateFutureDateOrder contract. The reply is parsed into
 * ResponseEnvelope before the status switch, so every exception message raised can include the
 * service's reply.
 */
using System.Net;
using InStoreFrontendService.Client.RequestHandlers;
using Method = RestSharp.Method;

namespace InStoreFrontendService.TerminalClient.RequestHandlers;

public class UpdateFutureDateOrderCommandHandler :
  VoidRequestHandler<Syrator.InStoreFrontendService.ClientService.Messages.UpdateFutureDateOrderCommand>
{
  public UpdateFutureDateOrderCommandHandler(
    TerminalRequestHandlerArgs<Syrator.InStoreFrontendService.ClientService.Messages.UpdateFutureDateOrderCommand> args)
    : base(args, Method.PUT)
  {
  }

  protected override string GetResource()
  {
    // The order id is the final path segment, so a null OrderId would leave the path ending in
    // futureDateOrders/.
    return GetLocationResource($"futureDateOrders/{Request.OrderId}");
  }

  protected override object GetBody()
  {
    // The full update travels in this body, and the route only identifies which order changes.
    return Mapper.Map<Syrator.InStoreFrontendService.Contracts.Orders.UpdateFutureDateOrder>(Request);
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
        throw CreateException(string.Format("Update Future Date Order For New Card failed: {0}", ResponseEnvelope));

      case HttpStatusCode.Forbidden:
        throw CreateException(string.Format("Forbidden: {0}", ResponseEnvelope));

      case HttpStatusCode.NotFound:
        throw CreateException(string.Format("Resource not found: {0}", ResponseEnvelope));

      case HttpStatusCode.Conflict:
        throw CreateException(string.Format("Request has conflicts: {0}", ResponseEnvelope));
    }

    throw CreateException(string.Format("Unrecognized error response: {0}", ResponseEnvelope));
  }
}
