/*
 * Posts a closed order to a customer's processLoyalty path under the location resource, with the
 * command mapped to the ProcessClosedOrderForLoyalty contract as the body. The response content is
 * parsed into ResponseEnvelope before the status switch, so each exception message can show the
 * service's reply.
 */
using System.Net;
using InStoreFrontendService.Client.RequestHandlers;
using Method = RestSharp.Method;

namespace InStoreFrontendService.TerminalClient.RequestHandlers;

public class ProcessClosedOrderForLoyaltyCommandHandler :
  VoidRequestHandler<Syrator.InStoreFrontendService.ClientService.Messages.ProcessClosedOrderForLoyaltyCommand>
{
  public ProcessClosedOrderForLoyaltyCommandHandler(
    TerminalRequestHandlerArgs<Syrator.InStoreFrontendService.ClientService.Messages.ProcessClosedOrderForLoyaltyCommand
    > args)
    : base(args, Method.POST)
  {
  }

  protected override string GetResource()
  {
    // CustomerId supplies the path segment, so a null value would interpolate as an empty string
    // and give customers//processLoyalty.
    return GetLocationResource($"customers/{Request.CustomerId}/processLoyalty");
  }

  protected override object GetBody()
  {
    // The order data travels in this body, while the route names only the customer.
    return Mapper
      .Map<Syrator.InStoreFrontendService.Contracts.Loyalty.ProcessClosedOrderForLoyalty>(Request);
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
        throw CreateException(string.Format("Process Closed Order For Loyalty failed: {0}", ResponseEnvelope));

      case HttpStatusCode.Forbidden:
        throw CreateException(string.Format("Forbidden: {0}", ResponseEnvelope));

      case HttpStatusCode.NotFound:
        throw CreateException(string.Format("Resource not found: {0}", ResponseEnvelope));

      case HttpStatusCode.Conflict:
        throw CreateException(string.Format("Request has conflicts: {0}", ResponseEnvelope));
    }

    // Statuses not listed above, such as 401, end at this message.
    throw CreateException(string.Format("Unrecognized error response: {0}", ResponseEnvelope));
  }
}
