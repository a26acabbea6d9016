/*
 * Changes a future date order's status with a PUT to the order's status path under the location
 * resource, sending the command mapped to the UpdateFutureDateOrderStatus contract. The reply is
 * parsed into ResponseEnvelope before the status switch, so each exception message carries it.
 */
using System.Net;
using InStoreFrontendService.Client.RequestHandlers;
using Method = RestSharp.Method;

namespace InStoreFrontendService.TerminalClient.RequestHandlers;

public class UpdateFutureDateOrderStatusCommandHandler :
  VoidRequestHandler<Syrator.InStoreFrontendService.ClientService.Messages.UpdateFutureDateOrderStatusCommand>
{
  public UpdateFutureDateOrderStatusCommandHandler(
    TerminalRequestHandlerArgs<Syrator.InStoreFrontendService.ClientService.Messages.UpdateFutureDateOrderStatusCommand
    > args)
    : base(args, Method.PUT)
  {
  }

  protected override string GetResource()
  {
    // Appends /status after the order id. This separates this call from the full order update,
    // which PUTs to futureDateOrders/{OrderId}.
    return GetLocationResource($"futureDateOrders/{Request.OrderId}/status");
  }

  protected override object GetBody()
  {
    return Mapper.Map<Syrator.InStoreFrontendService.Contracts.Orders.UpdateFutureDateOrderStatus>(Request);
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
        throw CreateException(string.Format("Update Future Order Status failed: {0}", ResponseEnvelope));

      case HttpStatusCode.Forbidden:
        throw CreateException(string.Format("Forbidden: {0}", ResponseEnvelope));

      case HttpStatusCode.NotFound:
        throw CreateException(string.Format("Resource not found: {0}", ResponseEnvelope));
    }

    // With no 409 case here, a conflict reply falls through to this catch-all.
    throw CreateException(string.Format("Unrecognized error response: {0}", ResponseEnvelope));
  }
}
