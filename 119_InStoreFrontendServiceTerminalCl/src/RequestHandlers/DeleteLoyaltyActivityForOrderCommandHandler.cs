/*
 * Sends a DELETE to a customer's loyaltyActivity path under the location resource, with the
 * command mapped to the RemoveLoyaltyActivity contract as the request body. The response content
 * is parsed into ResponseEnvelope before the status switch, so each thrown message includes the
 * service's reply.
 */
using System.Net;
using InStoreFrontendService.Client.RequestHandlers;
using Method = RestSharp.Method;

namespace InStoreFrontendService.TerminalClient.RequestHandlers;

public class DeleteLoyaltyActivityForOrderCommandHandler : VoidRequestHandler<
  Syrator.InStoreFrontendService.ClientService.Messages.DeleteLoyaltyActivityForOrderCommand>
{
  public DeleteLoyaltyActivityForOrderCommandHandler(
    TerminalRequestHandlerArgs<Syrator.InStoreFrontendService.ClientService.Messages.DeleteLoyaltyActivityForOrderCommand>
      args)
    : base(args, Method.DELETE)
  {
  }

  protected override string GetResource()
  {
    // CustomerId is interpolated into the path as it is, so a null value would leave an empty
    // segment and give customers//loyaltyActivity.
    return GetLocationResource($"customers/{Request.CustomerId}/loyaltyActivity");
  }

  protected override object GetBody()
  {
    // The customer id only routes the call. The rest of the command reaches the service through
    // this body, which is sent even though the verb is DELETE.
    return Mapper.Map<Syrator.InStoreFrontendService.Contracts.Loyalty.RemoveLoyaltyActivity>(Request);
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
        throw CreateException(string.Format("Delete Loyalty Activity For Order failed: {0}", ResponseEnvelope));

      case HttpStatusCode.Forbidden:
        throw CreateException(string.Format("Forbidden: {0}", ResponseEnvelope));

      case HttpStatusCode.NotFound:
        throw CreateException(string.Format("Resource not found: {0}", ResponseEnvelope));

      case HttpStatusCode.Conflict:
        throw CreateException(string.Format("Request has conflicts: {0}", ResponseEnvelope));
    }

    // Any status not matched above falls through to this generic message.
    throw CreateException(string.Format("Unrecognized error response: {0}", ResponseEnvelope));
  }
}
