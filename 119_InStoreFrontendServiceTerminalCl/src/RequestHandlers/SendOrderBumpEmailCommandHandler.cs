/*
 * Posts a request to send an order bump email for one order, naming the order in a location-scoped
 * path and sending the command mapped to the SendOrderBumpEmail contract. ProcessResponse parses
 * the reply into ResponseEnvelope before the status switch, so each exception message can carry
 * it.
 */
using System.Net;
using InStoreFrontendService.Client.RequestHandlers;
using Method = RestSharp.Method;

namespace InStoreFrontendService.TerminalClient.RequestHandlers;

public class SendOrderBumpEmailCommandHandler :
  VoidRequestHandler<Syrator.InStoreFrontendService.ClientService.Messages.SendOrderBumpEmailCommand>
{
  public SendOrderBumpEmailCommandHandler(
    TerminalRequestHandlerArgs<Syrator.InStoreFrontendService.ClientService.Messages.SendOrderBumpEmailCommand> args)
    : base(args, Method.POST)
  {
  }

  protected override string GetResource()
  {
    // A null OrderId would interpolate as an empty segment and give orders//sendOrderBumpEmail.
    return GetLocationResource($"orders/{Request.OrderId}/sendOrderBumpEmail");
  }

  protected override object GetBody()
  {
    return Mapper.Map<Syrator.InStoreFrontendService.Contracts.Orders.SendOrderBumpEmail>(Request);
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
        throw CreateException(string.Format("Send Order Bump Email failed: {0}", ResponseEnvelope));

      case HttpStatusCode.Forbidden:
        throw CreateException(string.Format("Forbidden: {0}", ResponseEnvelope));

      case HttpStatusCode.NotFound:
        throw CreateException(string.Format("Resource not found: {0}", ResponseEnvelope));
    }

    // This handler has no 409 case, so a conflict reply lands in this catch-all message together
    // with any other unlisted status.
    throw CreateException(string.Format("Unrecognized error response: {0}", ResponseEnvelope));
  }
}
